// Stand-in for the UnityCar vehicle asset (Drivetrain): engine and automatic gearbox. gearRatios[0] is reverse
// (negative), [1] neutral (0), [2..] the forward gears; gear indexes that array (UIGearboxView shows 0 as R, 1 as N).
// maxPower is in horsepower, maxTorque in Nm. CarDynamics calls Step each fixed step for the drive force.
using System;
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public const int reverse = 0, neutral = 1, first = 2;

	public float maxPower = 210f, maxTorque = 260f, maxRPM = 7000f, minRPM = 1000f;
	public float[] gearRatios = { -3.2f, 0f, 3.2f, 2.1f, 1.5f, 1.15f, 0.9f };
	public float finalDriveRatio = 3.4f;
	public float shiftTime = 0.2f;
	public float powerMultiplier = 1f;
	/// <summary>Radius of the driven wheels (m): turns road speed into engine rpm.</summary>
	public float wheelRadius = 0.34f;

	public int gear = neutral;
	public float rpm;

	public event Action<int> onShiftGear;

	float shiftTimer;
	CarDynamics dynamics;

	public int firstReverse { get { return reverse; } }

	public CarController carController
	{
		get
		{
			if (dynamics == null) dynamics = GetComponent<CarDynamics>();
			return dynamics != null ? dynamics.carController : null;
		}
	}

	public void ShiftTo(int g)
	{
		if (g < 0 || g >= gearRatios.Length || g == gear) return;
		gear = g;
		shiftTimer = shiftTime;
		if (onShiftGear != null) onShiftGear(gear);
	}

	float Ratio(int g) { return g >= 0 && g < gearRatios.Length ? gearRatios[g] : 0f; }

	float RpmAt(float speed, int g)
	{
		return Math.Abs(speed) / (2f * Mathf.PI * wheelRadius) * 60f * Math.Abs(Ratio(g)) * finalDriveRatio;
	}

	/// <summary>Shifts as the input and speed ask, updates rpm and returns the force (N) the engine puts on the road
	/// along the car's forward axis (negative in reverse).</summary>
	internal float Step(float throttle, int targetGear, float speed, float dt)
	{
		if (targetGear != gear) ShiftTo(targetGear);
		int last = gearRatios.Length - 1;
		if (gear == neutral && throttle > 0.1f && last >= first) ShiftTo(first);
		else if (gear >= first)
		{
			float r = RpmAt(speed, gear);
			if (r > 0.9f * maxRPM && gear < last) ShiftTo(gear + 1);
			else if (gear > first && RpmAt(speed, gear - 1) < 0.8f * maxRPM && r < 0.45f * maxRPM) ShiftTo(gear - 1);
		}

		float ratio = Ratio(gear);
		rpm = ratio == 0f ? minRPM + throttle * (maxRPM - minRPM) : Math.Max(minRPM, RpmAt(speed, gear));
		if (shiftTimer > 0f)
		{
			shiftTimer -= dt;
			return 0f;
		}
		if (ratio == 0f || rpm >= maxRPM) return 0f;
		float torqueForce = maxTorque * Math.Abs(ratio) * finalDriveRatio / wheelRadius;
		float powerForce = maxPower * 745.7f / Math.Max(Math.Abs(speed), 1f);
		return Math.Sign(ratio) * throttle * powerMultiplier * Math.Min(torqueForce, powerForce);
	}
}
