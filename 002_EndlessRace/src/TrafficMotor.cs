/*
 * Turns normalized accel, brake and steer inputs into wheel values on a TrafficWheels component
 * every physics step while on. Near an optional speed limit it cuts throttle and adds brake.
 * Switching off zeroes the inputs and applies full brake at once.
 */
using UnityEngine;

public class TrafficMotor : MonoBehaviour
{
	public TrafficWheels wheels;
	public float maxAccel = 150.0f;
	public float maxBrake = 500.0f;
	public float maxSteer = 20.0f;
	public float overspeed = 5.0f;
	public float underspeed = 7.0f;
	public float accel = 0;
	public float brake = 0;
	public float steer = 0;
	public float speedLimit = 0;
	private float rpm = 0;
	public float speed { get; private set; }
	bool _on = false;
	public bool on {
		get {
			return _on;
		}
		set {
			_on = value;
			accel = steer = 0;
			// Pushed to the wheels immediately, because FixedUpdate stops updating them while off.
			brake = _on ? 0 : 1;
			UpdateParameters ();
		}
	}

	void OnEnable ()
	{
		rigidbody.velocity = Vector3.zero;
		on = true;
	}

	void UpdateParameters ()
	{
		// Scaled by 3.6, the m/s to km/h factor.
		speed = wheels.velocity * 3.6f;
		float push = 1;
		float brk = 0;
		// With limit 60, overspeed 5 and underspeed 7: above 65 throttle is cut, above 70 brake
		// adds (speed − 70) / 5, so 72.5 gives 0.5. Below 53 throttle is full, otherwise 0.8. A
		// limit of 0 or less disables this.
		if (speedLimit > 0) {
			if (speed > speedLimit + overspeed) {
				if (speed > speedLimit + 2 * overspeed) {
					brk = Mathf.Clamp01 ((speed - (speedLimit + 2 * overspeed)) / (overspeed > 0 ? overspeed : 1));
				}
				push = 0;
			} else if (speed < speedLimit - underspeed) {
				push = 1;
			} else {
				push = 0.8f;
			}
		}
		if (wheels != null) {
			wheels.steer = steer * maxSteer;
			wheels.accel = push * accel * maxAccel;
			wheels.brake = Mathf.Clamp01 (brake + brk) * maxBrake;
		}
	}

	void FixedUpdate ()
	{
		if (on) {
			UpdateParameters ();
		}
	}

	void Update ()
	{
	}
}
