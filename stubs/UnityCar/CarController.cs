// Stand-in for the UnityCar vehicle asset (CarController): the base of the input controllers. CarDynamics asks the
// active controller for its input each fixed step (GetInput, written by each subclass) and keeps the channels it uses
// in the *Input fields (clutch and engine start are not used).
using UnityEngine;

public abstract class CarController : MonoBehaviour
{
	public float throttleInput, brakeInput, steerInput, handbrakeInput;
	public int targetGear;

	Drivetrain dt;

	public Drivetrain drivetrain
	{
		get
		{
			if (dt == null) dt = GetComponent<Drivetrain>();
			return dt;
		}
	}

	/// <summary>Throttle, brake and handbrake in 0..1, steer in -1..1 (right positive), targetGear as Drivetrain.gear.</summary>
	public abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);

	internal void ReadInput()
	{
		float clutch;
		bool startEngine;
		GetInput(out throttleInput, out brakeInput, out steerInput, out handbrakeInput, out clutch, out startEngine, out targetGear);
		throttleInput = Mathf.Clamp01(throttleInput);
		brakeInput = Mathf.Clamp01(brakeInput);
		handbrakeInput = Mathf.Clamp01(handbrakeInput);
		steerInput = Mathf.Clamp(steerInput, -1f, 1f);
	}
}
