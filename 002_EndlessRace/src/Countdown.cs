/*
 * Runs the pre-race countdown. Start turns car control off, flashes the camera and flies it along
 * the car's intro points. Update raises the throttle to 1 over about a second and raises onStep
 * every stepLength seconds. At length steps it raises onGo, activates the car and disables itself.
 * FixedUpdate steers the car toward the lane direction in the meantime.
 */
using UnityEngine;

using System;

	public class Countdown : MonoBehaviour {
		public delegate void OnGo ();
		public event OnGo onGo;
		public delegate void OnStep (int step);
		public event OnStep onStep;

		public int length = 4;
		public float stepLength = 1f;
		
		private float time;
		private int step;
		
		public float cameraInTime = 2.5f;
		public float cameraInFade = 2.1f;
		public float cameraFlyingTime = 3f;

		void Start () {
			PlayerCar.current.Activate(false);

			PlayerCar.externalController.defaultBrake = 0f;
			
			Player.cameraInterface.ApplyFlash(- 1f * Vector4.one, cameraInTime, cameraInFade);
			Player.cameraInterface.FollowPoints(PlayerCar.metaInfo.introPoints, cameraFlyingTime);
		}

		void Update () {
			if (PlayerCar.externalController.defaultThrottle < 1f) {
				PlayerCar.externalController.defaultThrottle += Time.deltaTime;
				if (PlayerCar.externalController.defaultThrottle >= 1f) {
					PlayerCar.externalController.defaultThrottle = 1f;
				}
			}

			time += Time.deltaTime;
			if (time >= stepLength) {
				step ++;
				time = 0f;

				if (onStep != null) {
					onStep(step);
				}
			}
			else {
				// Nothing below runs until a step completes, so onGo is checked only on step
				// frames.
				return;
			}

			// With the defaults, 4 steps of 1 s each give onGo after about 4 seconds.
			if (step >= length) {
				if (onGo != null) {
					onGo();
				}

				PlayerCar.current.Activate(true);
				enabled = false;
			}
		}

		void FixedUpdate () {
			if (Player.lane.dir != Vector3.zero) {
				Vector3 forwardHor = PlayerCar.currentTransform.forward;
				Vector3 dirHor = Player.lane.dir;

				forwardHor.y = dirHor.y = 0f;
				forwardHor.Normalize();
				dirHor.Normalize();

				Vector3 cross = Vector3.Cross(forwardHor, dirHor);

				// The signed horizontal angle in degrees from the car's forward to the lane
				// direction, with the sign taken from cross.y. Dividing by 45 and clamping gives
				// the steer, e.g. 22.5° gives 0.5 and anything from 45° up gives full lock.
				float curAngle = Mathf.Sign(cross.y) * 180f * Mathf.Atan2(cross.magnitude, Vector3.Dot(forwardHor, dirHor)) / Mathf.PI;
				PlayerCar.externalController.defaultSteer = Mathf.Clamp(curAngle / 45f, - 1f, 1f);
			}
		}
	}
