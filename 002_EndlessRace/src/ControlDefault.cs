/*
 * Base input source for the car. GetValues combines a steer value with throttle and brake from
 * on-screen buttons. Here steering comes from the device accelerometer, scaled by the player's
 * sensitivity setting. Subclasses override GetSteer or GetThrottleBrake for other schemes.
 */
using UnityEngine;

public class ControlDefault : MonoBehaviour {

	public UIButtonPressed throttleButton;
	public UIButtonPressed brakeButton;

	private AccelerometerController accelCtrl;
	/// <summary>
	/// Indexed by Player.controllers.sensivity, so that setting must stay between 0 and 10; index 5
	/// gives the neutral factor 1.
	/// </summary>
	float[] sensivityCoefficients = new float[]{0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 1.2f, 1.4f, 1.6f, 1.8f, 2f};

	void Awake() {
		accelCtrl = (FindObjectOfType(typeof(AccelerometerController))) as AccelerometerController;
		if (accelCtrl == null) {
			Debug.LogError("Couldn't find the accelerometer controller");
		}
	}

	public void GetValues(out float steer, out float throttle, out float brake) {
		GetSteer(out steer);
		GetThrottleBrake(out throttle, out brake);
	}

	protected float sensivity { get { return sensivityCoefficients[Player.controllers.sensivity]; } }
	protected virtual void GetSteer(out float steer) {
		// With sensitivity 1, xFactor 1 and a tilt of 0.8, steer is 0.4, and strong tilts clamp at
		// full lock.
		float accelerometer = 0.5f*sensivity*accelCtrl.xFactor*Input.acceleration.x;
		steer = Mathf.Clamp(accelerometer, -1, 1);
	}

	protected virtual void GetThrottleBrake(out float throttle, out float brake) {
		throttle = 0;
		brake = 0;
		if(throttleButton != null && throttleButton.pressed) {
			throttle = 1;
		}
		if(brakeButton != null && brakeButton.pressed) {
			brake = 1;
		}
		// Without a throttle button the car accelerates on its own, and throttle drops to zero
		// only while braking.
		if (throttleButton == null) {
			throttle = (brake < float.Epsilon) ? 1 : 0;
		}
	}
}
