/*
 * While the car is off the ground and faster than minSpeed, applies three corrective forces each
 * physics step: one to level the roll, one to pitch toward the lane direction, and one to turn the
 * nose toward the direction of travel. Each force is the current error times a gain minus the
 * damped previous value. Enabling lowers the rigidbody's angular velocity limit and disabling
 * restores the saved limit.
 */
using UnityEngine;

	public class FlightController : MonoBehaviour {
		float oldAngularVelocity;

		public float maxAngularVelocity = 2f;
		public float damping = 0.9f;
        public float minSpeed = 3f;

		float lastU, lastF, lastR;

		void OnEnable () {
			if (PlayerCar.IsActive()) {
				oldAngularVelocity = PlayerCar.currentRigidbody.maxAngularVelocity;
				PlayerCar.currentRigidbody.maxAngularVelocity = maxAngularVelocity;
			}
		}

		void OnDisable () {
			// Restores only a limit that OnEnable saved.
			if (PlayerCar.IsActive() && oldAngularVelocity > 0f) {
				PlayerCar.currentRigidbody.maxAngularVelocity = oldAngularVelocity;
			}
		}

		void FixedUpdate () {
			if (!PlayerCar.dynamics.EachWheelOnGround() && PlayerCar.current.speed > minSpeed) {
                Vector3 center = PlayerCar.currentTransform.position;
                Vector3 up = PlayerCar.currentTransform.up;
                Vector3 forward = PlayerCar.currentTransform.forward;
                Vector3 right = PlayerCar.currentTransform.right;

                Vector3 dir = PlayerCar.current.velocity.normalized;
                // When the car moves backwards the sign flips, so the roll and yaw corrections
                // push the right way.
                float forwardSign = (Vector3.Dot(dir, forward) >= 0f) ? 1 : -1;

				Vector3 crossU = Vector3.Cross(up, Vector3.up);
				float curU = 100000f * Mathf.Abs(crossU.z);
                // The roll error grows with the tilt of the car's up vector, e.g. curU 50000 after
                // lastU 40000 gives 50000 − 36000 = 14000 N. The force pushes along up, 3 units to
                // one side.
                PlayerCar.currentRigidbody.AddForceAtPosition((curU - lastU * damping) * up, center + 3f * Mathf.Sign(forwardSign * crossU.z) * right);
				lastU = curU;

				Vector3 pointingDir = Player.lane.dir;
				if (pointingDir == Vector3.zero) pointingDir = Vector3.forward; // some default dir

				Vector3 crossF = Vector3.Cross(forward, pointingDir);
				float curF = 100000f * Mathf.Abs(crossF.x);
                // The pitch force is applied 6 units fore or aft, on the side given by the sign of
                // crossF.x.
                PlayerCar.currentRigidbody.AddForceAtPosition((curF - lastF * damping) * up, center - 6f * Mathf.Sign(crossF.x) * forward);
				lastF = curF;

				Vector3 crossR = Vector3.Cross(forward, dir);
				float curR = 60000f * Mathf.Abs(crossR.y);
                // The yaw force pushes along forward, applied 6 units to the side, to turn the
                // nose toward the velocity.
                PlayerCar.currentRigidbody.AddForceAtPosition((curR - lastR * damping) * forward, center - 6f * Mathf.Sign(forwardSign * crossR.y) * right);
				lastR = curR;
			}
		}
	}
