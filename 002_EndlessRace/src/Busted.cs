/*
 * While activeState is on, counts how long the car stays slower than lowSpeed or goes back. Each
 * time another reportTimeout passes, it raises onBusted with the step number, and at reportSteps
 * it reports busted and disables itself. The countdown's onGo turns activeState on. A call of
 * onBusted(0, false, false) tells listeners that a pending bust was cancelled, whether by recovery
 * or by deactivation.
 */
using UnityEngine;

	public class Busted : MonoBehaviour {
		public bool activeState;

		public float lowSpeed = 3f; // low speed threshold (no busted when slower than lowSpeed)
		public float reportTimeout = 1f; // reportStep ++ every reportTimeout
		public int reportSteps = 6; // car busted after reportSteps seconds

		private float started = -1f; // when bustedSoon becomes active
		private int reportedStep;

		public delegate void OnBusted (int reportedStep, bool busted, bool bustedMoney);
		public event OnBusted onBusted;

		public bool bustedSoon {
			get { return started > 0; }
			// Restarts the timer only on a change from false to true, so setting true on every
			// frame keeps the original start time.
			private set {
				if (value) {
					if (!bustedSoon) {
						reportedStep = 0;
						started = Time.time;
					}
				}
				else {
					started = -1f;
				}
			}
		}

		public float timeFromStarted {
			get { return bustedSoon ? Time.time - started : 0f; }
		}

		void Start () {
			Player.countdown.onGo += OnGo; 
		}

		void Update () {
			if (!activeState) {
				if (bustedSoon) {
					bustedSoon = false;
					if (onBusted != null) {
						onBusted(0, false, false);
					}
				}
				return;
			}

			bool wasBustedSoon = bustedSoon;

            // update bustedSoon
			bustedSoon = PlayerCar.current.speed < lowSpeed || Player.lane.goingBack;
			if (bustedSoon) {
				// At most one step is reported per frame, e.g. with reportTimeout 1, after 2.3 s
				// steps 1 and 2 are reported, and step 3 comes at 3 s.
				if (timeFromStarted / reportTimeout >= reportedStep + 1) {
					reportedStep ++;

					// With the defaults the bust happens after 6 steps, about 6 seconds of being
					// slow.
					bool busted = (reportedStep == reportSteps);
					if (onBusted != null) {
						onBusted(reportedStep, busted, false);
					}
					
					if (busted) {
						enabled = false;
					}
				}
			}

			if (wasBustedSoon && !bustedSoon) {
				if (onBusted != null) {
					onBusted(0, false, false);
				}
			}
		}

        public bool Arrested = false;

		/// <summary>
		/// Forces a bust straight away with step 6, busted true and bustedMoney true. Cash listens
		/// for onBusted and does not lower its payout coefficient when bustedMoney is true.
		/// </summary>
		public void BustedFuck () {
		    activeState = false;
			if (onBusted != null) {
				onBusted(6, true, true);
			}

			enabled = false;
		}
		
        private void OnGo() 
		{	
		    activeState = true;
		}
		
        /// <summary>
        /// Clears the pending timer and turns checking back on after enabled was set to false by a
        /// bust.
        /// </summary>
        public void ReviveAfterBust() 
		{
		    enabled = true;
		    activeState = true;
			bustedSoon = false;
        }
        public GameObject PoliceLights;
        public GameObject PoliceCar;
	}
