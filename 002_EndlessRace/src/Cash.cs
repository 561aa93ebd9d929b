/*
 * Accumulates the run's points and cash. Distance, near misses and jumps add points scaled by a
 * combined multiplier. Bonus, reward, quest and achievement cash are tracked separately. Start
 * reads the car and premium multipliers and waits for the countdown's onGo. StartProcessing then
 * subscribes to the game events. When the game ends, Commit adds totalToAdd to the saved money
 * once, and after that points and the near-miss streak no longer change.
 */
using UnityEngine;

using System.Collections;

	public class Cash : MonoBehaviour {
		public delegate void OnBonusCash (Cash cash, int amount);
		public event OnBonusCash onBonusCash;
		
		public float multiplier = 1f;
		private float tempMultiplier = 1f; // changes with +2x text (streak is present)
		private int multiplyId;

		public float carMultiplier = 1f; // changes with current car (computed on Start)

		public int nearMissBaseCash = 10;
		public int nearMissExtraCash = 2;
		public int nearMissMaxMultipler = 21;

		public int nearMissCoefficient { get; private set; }

		private float lastNearMiss;

		public float nearMissTimeout = 5f;

		public float nextDistancePoint;

		public float distanceStep = 10f;
		public int distanceCash = 1;

		public float reverseMultiplier = 3f;

		public Vector2[] speedMultipliers;

		public ProgressiveCoefficient progressiveCoefficient;

		public float pointsPerJumpMeter = 100f;

		public int pointsPerCash = 100;

		public delegate void OnPoints (Cash cash);
		public event OnPoints onPoints;

		public float bustedCoefficient = 0.75f;
		private float bustedEffectiveCoefficient = 1f;

		public float premiumCashMultiplier = 1f;

		/// <summary>
		/// Converts speed from m/s to km/h and returns the x of the first entry whose y bound is
		/// above that speed, so entries must be ordered by rising y. For example, with (0.5, 60)
		/// and (1.5, 200), a speed of 20 m/s is 72 km/h and gives 1.5. Speeds past every bound give
		/// 1.
		/// </summary>
		public float GetSpeedMultiplier () {
			float speedKMH = PlayerCar.current.speed * 3.6f;
			for (int i = 0; i < speedMultipliers.Length; i ++) {
				if (speedKMH < speedMultipliers[i].y) {
					return speedMultipliers[i].x;
				}
			}

			return 1f;
		}

		public float effectiveReverseMultiplier { get; private set; }

		public float effectiveSpeedMultiplier {
			get { return GetSpeedMultiplier(); }
		}

		/// <summary>
		/// The product of the distance-based progressive coefficient, the car, reverse, speed, base
		/// and temporary multipliers. It is used only for positive points.
		/// </summary>
		public float effectiveMultiplier {
			get { return (progressiveCoefficient == null ? 1f : progressiveCoefficient.GetValue(PlayerCar.current.distance)) * carMultiplier * effectiveReverseMultiplier  * effectiveSpeedMultiplier * multiplier * tempMultiplier; }
		}

		public int playerLevel {
            get;
            private set;
		}

		public int points { get; private set; }

		public int totalBonus { get; private set; }
		public int totalAchievement { get; private set; }
		public int totalReward { get; private set; }
		public int totalQuest { get; private set; }

		public int points2Cash { get { return points / pointsPerCash; } }

		private int totalToAdd {
			// The bust coefficient scales reward, bonus and points-to-cash but not quest cash, and
			// the sum is truncated. For example, reward 100, bonus 50 and 2350 points give 23
			// cash, so 0.75 × 173 + 10 = 139.75, which becomes 139. Achievement cash is left out
			// because it is added to Money as each achievement arrives.
			get { return (int)(bustedEffectiveCoefficient * (totalReward + totalBonus + points2Cash) + totalQuest); }
		}

		public int total {
			get { return totalToAdd + totalAchievement; }
		}
		public ViewModelGame ViewModel;

		public int playerCash {
			get { return ViewModel.RootGame.ModelSettings.Money + total; }
		}

		private bool commited;

		private void UpdateNearMissCoefficient (int newValue) {
			if (commited) return;

			// Values above the cap are ignored, so the streak stays at nearMissMaxMultipler
			// instead of growing past it.
			if (newValue <= nearMissMaxMultipler) {			
				nearMissCoefficient = newValue;
				ViewModelGame.Instance.RootGame.PlayerCarGameUI.NearMissCashMultiplier = nearMissCoefficient;
			}
		}

		void Start () {
            if( ViewModel == null )
                ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;

            playerLevel = ViewModel.RootGame.ModelQuests.QuestLevel;

			effectiveReverseMultiplier = 1f;
			UpdateNearMissCoefficient(1);

			carMultiplier = ViewModel.RootGame.ModelPlayerCarGame.QueryRecordByPrimaryKey<EndlessRace.Cars.PlayerCar>( PlayerCar.metaInfo.CarId ).PointCoefficient;
			premiumCashMultiplier = ViewModel.RootGame.ModelSettings.DoubleMoney ? 2 : 1;

			Player.countdown.onGo += StartProcessing;

			// Stays disabled so that FixedUpdate adds no distance points before the race starts.
			enabled = false;
		}

		public void StartProcessing () {
			nextDistancePoint = PlayerCar.current.distance + distanceStep;
			Player.nearMiss.onNearMiss += OnNearMiss;
            // Achievement rewards go into saved money right away, not at Commit.
            ViewModel.RootGame.ModelAchievementGame.onAchievement += (EndlessRace.PlayerAchievement achievement) => {
				totalAchievement += achievement.Reward;
				ViewModel.RootGame.ModelSettings.Money += achievement.Reward;
				ViewModel.RootGame.ModelSettings.MoneyEarned(achievement.Reward, true);
			};
			Player.jump.onJump += (bool status) => {
				if (!status) {
					AddPoints((int)(pointsPerJumpMeter * Player.jump.lastLength));
				}
			};
			PlayerCar.current.onCollide += (GameObject target, Collision col) => {
				// Hitting any obstacle layer ends the near-miss streak.
				if (col.gameObject.layer == (int) Layers.ObstacleHuge || col.gameObject.layer == (int) Layers.ObstacleDirection || col.gameObject.layer == (int) Layers.ObstacleContact) {
					UpdateNearMissCoefficient(1);
				}
			};
			Player.busted.onBusted += (int reportedStep, bool busted, bool bustedMoney) => {
				// Only a normal bust lowers the payout; a forced bust with bustedMoney true leaves
				// the coefficient at 1.
				if (!bustedMoney && busted) {
					bustedEffectiveCoefficient = bustedCoefficient;
				}
			};
			Player.manager.onEndGame += Commit;			

			enabled = true;
		}

		void OnNearMiss (GameObject car) {
			lastNearMiss = Time.time;
			// The streak raises the base reward, e.g. with a coefficient of 3: 10 + 2 × 2 = 14
			// points before the multiplier.
			AddPoints(nearMissBaseCash + (nearMissCoefficient - 1) * nearMissExtraCash);
			UpdateNearMissCoefficient(nearMissCoefficient + 1);
		}

		void Commit () {
			if (commited) return;
			commited = true;

			ViewModel.RootGame.ModelSettings.MoneyEarned(totalToAdd, false);
			ViewModel.RootGame.ModelSettings.Money += totalToAdd;
		}

		public void AddPoints (int amount) {
			if (commited) return;
			if (amount == 0) return;

			if (amount > 0) {
				float multiplier = effectiveMultiplier;
				// Truncation can turn small amounts into zero, and these are then dropped without
				// raising onPoints.
				amount = (int)(multiplier * amount);

                if (amount == 0) return;

                points += amount;
			}
			else {
                // Negative amounts skip the multiplier and cannot push points below zero.
                points += amount;
                if (points < 0) points = 0;
			}

            if (onPoints != null) {
                onPoints(this);
			}
		}

		public void AddBonusCash (int amount) {
			// Bonus cash uses only the premium, car and temporary multipliers, and it is still
			// counted after Commit.
			int finalAmount = (int)(premiumCashMultiplier * carMultiplier * tempMultiplier * amount);
			totalBonus += finalAmount;

			if (onBonusCash != null) {
				onBonusCash(this, finalAmount);
			}
		}

		public void AddRewardCash (int amount) {
			totalReward += amount;
		}

		public void AddQuestCash (int amount) {
			totalQuest += amount;
		}

		void FixedUpdate () {
			// The streak resets once nearMissTimeout seconds pass with no near miss.
			if (Time.time - lastNearMiss > nearMissTimeout) {
				UpdateNearMissCoefficient(1);
			}

			// Awards one step per physics tick, so a jump of several steps in distance is paid
			// over the next few ticks.
			if (PlayerCar.current.distance >= nextDistancePoint) {
				nextDistancePoint += distanceStep;
				AddPoints(distanceCash);
			}

			effectiveReverseMultiplier = Player.lane.reverse ? reverseMultiplier : 1f;
			ViewModelGame.Instance.RootGame.PlayerCarGameUI.ReverseCashMultiplier = effectiveReverseMultiplier;
		}

		IEnumerator Multiply_Helper (float x, float t, int id) {
			tempMultiplier = x;
			yield return new WaitForSeconds(t);
			// The id check stops an older timer from resetting a multiplier set by a later
			// Multiply call.
			if (id == multiplyId) {
				tempMultiplier = 1f;
			}
		}

		public void Multiply (float x, float t) {
			StopCoroutine("Multiply_Helper");
			multiplyId ++;
			StartCoroutine(Multiply_Helper(x, t, multiplyId));
		}
	}
