/*
 * After the player's damage event reports death, applies each configured blast as an explosive
 * impulse on the car once its delay has passed, scaled by the speed the car had at death. Activate
 * subscribes to the damage event at most once, using the activated flag, and Deactivate removes
 * the subscription.
 */
using UnityEngine;

	public class Blaster : MonoBehaviour {
		[System.Serializable]
		public class Blast {
			public float time;
			public float strenth;

			[HideInInspector]
			public bool done;

			public Blast (float _time, float _strenth) {
				time = _time;
				strenth = _strenth;
				done = false;
			}
		}

		/// <summary>
		/// Each entry gives a delay in seconds after death and the force to use, e.g. one blast
		/// after 0.1 s with strength 10000.
		/// </summary>
		public Blast[] blasts = new Blast[] { new Blast(0.1f, 10000f) };

		private float deathTime;
        private float lastSpeed;

		void Start () {
			Activate();
		}

		void OnEnable () {
			Activate();
		}

		void OnDisable () {
			Deactivate();
		}

		public bool activated;

		private void Activate () {			
			if (!activated && PlayerCar.IsActive()) {
				Player.damage.onDamage += OnDamage;
				activated = true;
			}
		}

		private void Deactivate () {
			if (activated && PlayerCar.IsActive()) {
				Player.damage.onDamage -= OnDamage;
				activated = false;
			}
		}

		public void OnDamage (float amount, bool dead) {
			if (dead) {
                lastSpeed = PlayerCar.current.speed;
				for (int i = 0; i < blasts.Length; i++) {
					// Clearing the flags on every death lets the blasts fire again after a revive.
					blasts[i].done = false;
				}

				deathTime = Time.time;
			}
		}

		private void DoBlast (float strenth) {
			Vector3 pos = PlayerCar.currentTransform.position - 1.5f * PlayerCar.currentTransform.forward;
            // The force is scaled by speed at death, e.g. lastSpeed 20 gives Clamp01(0.5) × 10000
            // = 5000. It is applied as an impulse from 1.5 units behind the car with radius 100.
            PlayerCar.currentRigidbody.AddExplosionForce(Mathf.Clamp01(lastSpeed / 40f) * strenth, pos, 100f, 0f, ForceMode.Impulse);
		}
		
		void Update () {
			// deathTime stays zero until the first death, so no blasts fire before that.
			if (deathTime > 0f) {
                float curTime = Time.time - deathTime;
				
				if (blasts != null && blasts.Length > 0) {
					for (int i = 0; i < blasts.Length; i++) {
						if (curTime > blasts[i].time && !blasts[i].done) {
							DoBlast(blasts[i].strenth);
							blasts[i].done = true;
						}
					}
				}
			}
		}
	}
