/*
 * Tracks whether the player is alive, dead or busted. A fatal damage event sets Dead and goes
 * passive directly, while a bust sets Busted and goes through GoDead, which also raises
 * onGoingDead. Going passive turns off player systems, brakes the car, orbits the camera and
 * starts a timer. When the player taps or deathTimeout passes, Update raises onAttemptRevive for
 * Dead or onDead for Busted. Revive undoes the passive state.
 */
using UnityEngine;

	public class Death : MonoBehaviour {
		public enum Type {
			Alive,
			Dead,
			Busted
		}

		public delegate void OnGoingDead (Type type);
		public delegate void OnDead (Type type);

		public delegate void OnRevive ();

		public delegate void OnAttemptRevive ();

		public event OnGoingDead onGoingDead;
		public event OnDead onDead;

		public event OnRevive onRevive;

		public event OnAttemptRevive onAttemptRevive;

		public float deathTimeout = 3f; // time from going passive to revive prompt or death report

		private float timeWentPassive;

		public Type type { get; set; }

		void Start () {
			type = Type.Alive;

			Player.damage.onDamage += OnDamage;
			Player.busted.onBusted += OnBusted;
		}

		void OnDamage (float amount, bool dead) {
			if (dead) {
				type = Type.Dead;
				GoPassive(false);
			}
		}

		void OnBusted (int reportedStep, bool busted, bool bustedMoney) {
			if (busted) {
				type = Type.Busted;
				GoDead(false);
			}
		}

		void GoPassive (bool active) {
			Player.nearMiss.enabled = active;
			Player.busted.activeState = active;
			Player.bringBack.enabled = active; // turn off bringing back
			Player.flight.enabled = active;

			PlayerCar.current.Activate(active);
			
			if (!active) {
				PlayerCar.externalController.defaultBrake = 1f;
				PlayerCar.externalController.defaultThrottle = 0f;
				Player.cameraInterface.RotateAround(PlayerCar.currentTransform, 8f);

				timeWentPassive = Time.time;
			}
			else {
				Player.cameraInterface.RotateAroundStop();
				timeWentPassive = 0f;
			}
		}

		/// <summary>
		/// With instant set, onDead is raised at once and the passive wait is skipped.
		/// </summary>
		public void GoDead (bool instant = false) {
			if (onGoingDead != null) {
				onGoingDead(type);
			}

			if (instant) {
				ReportDead();
			}
			else {
				GoPassive(false);
			}
		}

		public void Revive () {
			// The type is reset before systems are re-enabled and before onRevive listeners run,
			// so they see Alive.
			type = Type.Alive;

			GoPassive(true);

			Player.damage.Repair();
			Player.bringBack.Respawn();
			Player.manager.Pause(false);

			if (onRevive != null) {
				onRevive();
			}
		}

		void Update () {
			// A value of zero means no passive wait is running.
			if (timeWentPassive > float.Epsilon) {
				float dt = Time.time - timeWentPassive;
				// A mouse click or touch ends the wait early.
				if (Input.GetMouseButtonDown(0) || dt >= deathTimeout) {
					timeWentPassive = 0f;
					if (type == Type.Dead) {
						if (onAttemptRevive != null) {
							onAttemptRevive();
						}
					}
					else {
						ReportDead();
					}
				}
			}
		}

		void ReportDead () {
			if (onDead != null) {
				onDead(type);
			}
		}
	}
