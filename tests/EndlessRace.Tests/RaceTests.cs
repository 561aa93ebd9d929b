// The race (GameScene) as Play builds it, started from the garage and driven with Play's commands: one test a job, then
// the rules the jobs rest on (damage by deceleration, the near-miss streak and its cap, pick-up effects and their time).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Clicks race on the quests panel; these tests send it without the help-panel click the mode
	/// tests send first.
	/// </summary>
	const string Story = "click QuestsUI.OnRace\n";

	/// <summary>
	/// Reads only the first space-separated token with invariant culture, so "54 km/h" gives 54.
	/// </summary>
	static float Number(string s) { return float.Parse(s.Split(' ')[0], CultureInfo.InvariantCulture); }
	static Vector3 Car { get { return PlayerCar.currentTransform.position; } }

	/// <summary>The pause menu's controls section: picks row (1..6) of the schemes table, saves it and resumes.</summary>
	static string Scheme(int row)
	{
		// The pause menu picks the row, goes back, resumes and waits half a second before the next
		// command.
		return "tap PauseButton\nclick PauseUI.OnControls\nselect ControlSchemesUI.ControlsTable " + row + "\nclick PauseUI.OnBackButton\ntap ResumeButton\nwait 0.5\n";
	}

	/// <summary>The race start, with the car moved off its lane centre to x (between lanes, clear of the item row), then
	/// 5 s on: the countdown is over and the car is the player's.</summary>
	static void StartAt(Session s, float x)
	{
		// Two frames let the race build the car before it is moved.
		s.Run(Story + "frames 2");
		// Only x changes; height 0.5 and the current z are kept.
		PlayerCar.currentTransform.position = new Vector3(x, 0.5f, Car.z);
		s.Run("wait 5");
	}

	/// <summary>A pooled traffic car of the type put on ongoing lane 2 (x 4) of the current segment, dz ahead of the player.</summary>
	static GameObject Traffic(TrafficType type, float dz)
	{
		// First throws when no inactive pooled car of that type is left, which fails the test.
		GameObject car = TrackAIDriverController.trafficPool.Pool.First(c => !c.activeSelf && c.GetComponent<TrafficMetaInfo>().type == type);
		TrackAIDriverController track = InfiniteTerrain.Instance.currentSegment.GetComponent<TrackAIDriverController>();
		float z = Car.z + dz;
		car.transform.position = new Vector3(4f, 0f, z);
		car.transform.rotation = Quaternion.identity;
		car.SetActive(true);
		// A fixed speed limit keeps the placed car's pace the same from run to run.
		car.GetComponent<TrafficMotor>().speedLimit = 60f;
		// p becomes the first of the lane's five waypoints not behind z: with waypoints at z 0,
		// 50, 100, … and z 70, p is 2.
		int p = 0;
		while (p < 5 && track.ongoing[2, p].position.z < z) p++;
		// AddCar has to accept the car at that waypoint, or the car would not be driving on the
		// lane.
		Assert.True(track.AddCar(car.transform, car.GetComponent<TrafficController>(), track.ongoing, 2, p));
		return car;
	}

	/// <summary>The traffic cars on the road (active, on lanes).</summary>
	static IEnumerable<TrafficController> Driving()
	{
		// Cars with no lanes are left out, so only cars placed on the road are counted.
		return Object.FindObjectsOfType(typeof(TrafficController)).Cast<TrafficController>().Where(c => c.gameObject.activeInHierarchy && c.lanes != null);
	}

	/// <summary>Picks up the item (Resources "Items/name") where the car is.</summary>
	static void Pick(Session s, string item)
	{
		// The item appears on the car, and two frames give it time to be collected.
		Object.Instantiate(Resources.Load("Items/" + item), Car, Quaternion.identity);
		s.Run("frames 2");
	}

	[Fact]
	public void TheRunStartsWithACountdownThenHandsTheCarToThePlayer()
	{
		using (Session s = new Session())
		{
			// One second between reads steps through the countdown; the brake is pressed while
			// Count1 shows and again after Go.
			string[] o = s.Lines(Story + "scene\nwait 1\nshow Countdown\nwait 1\nshow Countdown\npress BrakeButton 1\nshow Countdown\nlabel Speed\nwait 1\nshow Countdown\npress BrakeButton 2\nlabel Speed");
			Assert.Equal(new[] { "GameScene", "shown: Count3", "shown: Count2", "shown: Count1" }, o.Take(4));
			// A speed above 40 while braking shows that the countdown still drives the car.
			Assert.True(Number(o[4]) > 40, "braking does nothing while the countdown drives: " + o[4]);
			Assert.Equal("shown: Go", o[5]);
			Assert.True(Number(o[6]) < 10, "the player's brake stops the car after go: " + o[6]);
		}
	}

	[Fact]
	public void EachControlSchemeSteersAndDrivesAndTheAssistsSwitch()
	{
		using (Session s = new Session())
		{
			// Starting at x 4 leaves room to steer left without leaving the road.
			StartAt(s, 4f);
			float x = Car.x;
			s.Run("press LeftArrow 0.6\nwait 1");
			Assert.True(Car.x < x - 0.5f, "arrows steer left: " + x + " -> " + Car.x);
			// Row 2 uses tilt; the tilt is released before x is read, so the check covers the
			// drift that follows.
			s.Run(Scheme(2) + "tilt 0.5\nwait 0.4\ntilt 0");
			x = Car.x;
			s.Run("wait 0.6");
			Assert.True(Car.x > x, "tilt steers right");
			// Row 5 brings the wheel with brake and throttle buttons; o[0..4] are speed, speed
			// after braking, speed after throttle, gear and distance.
			string[] o = s.Lines(Scheme(5) + "label Speed\npress BrakeButton 2\nlabel Speed\npress ThrottleButton 2\nlabel Speed\nlabel Gear\nlabel Distance");
			Assert.True(Number(o[1]) < Number(o[0]) - 20, "the wheel scheme's brake: " + o[0] + " -> " + o[1]);
			Assert.True(Number(o[2]) > Number(o[1]) + 5, "and its throttle: " + o[1] + " -> " + o[2]);
			Assert.True(Number(o[3]) >= 1 && Number(o[4]) > 100);
			x = Car.x;
			// The third argument is the drag, negative for leftwards.
			s.Run("press Wheel 0.6 -500");
			Assert.True(Car.x < x, "the wheel steers left when dragged left");
			// Turning both assists off must stop forward pulling and drop slip compensation to its
			// low value.
			Assert.Equal(new[] { "True", "False", "False" }, s.Lines("show ModelSettings.SteeringAssist\ntap PauseButton\ntap SteeringAssistButton\ntap TractionAssistButton\ntap ResumeButton\nshow ModelSettings.SteeringAssist\nshow ModelSettings.TractionAssist"));
			Assert.False(Player.lane.forwardPulling);
			Assert.Equal(PlayerCar.arcader.lowSlipCompensation, PlayerCar.arcader.slipCompensation);
		}
	}

	[Fact]
	public void ADrivingButtonOutsideAPanelIsPressedWithoutErrors()
	{
		using (Session s = new Session())
		{
			UIButtonPressed button = new GameObject("Button").AddComponent<UIButtonPressed>();
			button.transform.parent = new GameObject("NoPanel").transform;
			// stderr is swapped for a buffer so that any logged exception can be looked for.
			System.IO.TextWriter error = System.Console.Error;
			System.IO.StringWriter log = new System.IO.StringWriter();
			System.Console.SetError(log);
			try { s.Run("frames 2\npress Button 0.2"); }
			finally { System.Console.SetError(error); }
			Assert.DoesNotContain("Exception", log.ToString());
		}
	}

	[Fact]
	public void TheRoadQueuesSegmentsAheadDropsThemBehindAndTakesAFork()
	{
		using (Session s = new Session())
		{
			// Level 5 unlocks competition row 4, which races on a different road.
			PlayerPrefs.SetInt("QuestLevel", 5);
			s.Restart();
			s.Run("click CompetitionTableUI.Show\nselect CompetitionTableUI.Table 4\nclick CompetitionUI.OnRace\nframes 2");
			PlayerCar.currentTransform.position = new Vector3(15f, 0.5f, Car.z);
			// Collects the number after each "] " in the terrain listing, so "[0] 3 [1] 21"
			// becomes "3 21".
			System.Func<string> road = () => string.Join(" ", Regex.Matches(s.Run("show Terrain"), @"\] (\d+)").Cast<Match>().Select(m => m.Groups[1].Value));
			// At the start the last two queued segments must be 21 and 22.
			Assert.EndsWith(" 3 21 22", road());
			s.Run("wait 25");
			string ahead = road();
			// After 25 s the queue must run in order from 21 onwards.
			Assert.StartsWith("21 22 23 24", ahead.Substring(ahead.IndexOf("21")));
			string forked = null;
			// Waits up to 40 s for 37 followed by either 38 or 39, the two ways the fork can go.
			for (int i = 0; i < 40 && forked == null; i++)
			{
				s.Run("wait 1");
				string now = road();
				if (now.Contains("37 38") || now.Contains("37 39")) forked = now;
			}
			Assert.NotNull(forked);
			// By the fork the early segment 21 must be gone from the queue.
			Assert.DoesNotContain("21", forked);
		}
	}

	[Fact]
	public void TrafficDrivesBothWaysAlongTheLanesAvoidsThePlayerAndGoesBackToThePool()
	{
		using (Session s = new Session())
		{
			s.Run(Story + "wait 20");
			List<TrafficController> cars = Driving().ToList();
			Assert.Contains(cars, c => c.reverse);
			Assert.Contains(cars, c => !c.reverse);
			// Ongoing cars must be on the positive side and oncoming cars on the negative side,
			// between 2.5 and 13.5 from the centre.
			Assert.All(cars, c => Assert.InRange(c.transform.position.x * (c.reverse ? -1f : 1f), 2.5f, 13.5f));
			Dictionary<TrafficController, float> z = cars.ToDictionary(c => c, c => c.transform.position.z);
			s.Run("wait 1");
			// Only cars still active and moving are checked: ongoing cars go up in z and oncoming
			// cars go down.
			Assert.All(cars.Where(c => c.gameObject.activeSelf && c.GetComponent<TrafficMotor>().on), c => Assert.True(c.reverse ? c.transform.position.z < z[c] : c.transform.position.z > z[c]));
			bool pooled = false;
			for (int i = 0; i < 500 && !pooled; i++)
			{
				s.Run("frames 1");
				// A car counts as pooled once it is inactive and back under "Traffic Pool".
				pooled = cars.Any(c => !c.gameObject.activeSelf && c.transform.parent.name == "Traffic Pool");
			}
			Assert.True(pooled, "a car left behind goes back to the pool");
			Assert.InRange(TrackAIDriverController.carsCount, 1, 30);
			// x -8 puts the player on the oncoming side, in one of the reverse lanes.
			PlayerCar.currentTransform.position = new Vector3(-8f, 0.5f, Car.z);
			bool stopped = false;
			// Waits up to 1500 frames for any oncoming car to decide to stop.
			for (int i = 0; i < 1500 && !stopped; i++)
			{
				s.Run("frames 1");
				stopped = Driving().Any(c => c.reverse && c.obstacleAvoidanceDesicion.decision == TrafficObstacleAvoidanceDecision.Decision.Stop);
			}
			Assert.True(stopped, "an oncoming car stops for the player on its side");
		}
	}

	[Fact]
	public void ACarStoppingForThePlayerFlashesItsHeadlightsAndASecondAlarmStartsTheFlashesAgain()
	{
		using (Session s = new Session())
		{
			// Ongoing traffic leaves the car alone at x -8.
			StartAt(s, -8f);
			// An oncoming car on the player's lane (reverse lane 1, x -8), 60 m ahead.
			GameObject car = TrackAIDriverController.trafficPool.Pool.First(c => !c.activeSelf && c.GetComponent<TrafficMetaInfo>().type == TrafficType.Family);
			TrackAIDriverController track = InfiniteTerrain.Instance.currentSegment.GetComponent<TrackAIDriverController>();
			float z = Car.z + 60f;
			car.transform.position = new Vector3(-8f, 0f, z);
			// Turned 180° to face the player.
			car.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			car.SetActive(true);
			// Reverse waypoints run down in z, so p is the first one not ahead of z, capped at the
			// last index.
			int p = 0;
			while (p < track.reverse.PointsCount - 1 && track.reverse[1, p].position.z > z) p++;
			Assert.True(track.AddCar(car.transform, car.GetComponent<TrafficController>(), track.reverse, 1, p));
			TrafficLights lights = car.GetComponent<TrafficLights>();
			// The chained assignment sets both values to 100.
			lights.signallingPercentage = lights.hornProbability = 100;
			lights.flashPerioud = 2f;
			lights.flashRand = 1000f;
			TrafficObstacleAvoidanceDecision decision = car.GetComponent<TrafficController>().obstacleAvoidanceDesicion;
			// Waits up to 200 frames for the stop decision.
			for (int i = 0; i < 200 && decision.decision != TrafficObstacleAvoidanceDecision.Decision.Stop; i++) s.Run("frames 1");
			Assert.Equal(TrafficObstacleAvoidanceDecision.Decision.Stop, decision.decision);
			// The headlights must be off at the moment the car stops, which the test takes as the
			// flash.
			Assert.False(lights.headLights.activeSelf, "the alarm flashes the headlights");
			s.Run("wait 1.26");
			// A second alarm 1.26 s later must start a new flash sequence: 0.36 s after it the
			// lights are off again.
			car.SendMessage("OnAlarm");
			s.Run("wait 0.36");
			Assert.False(lights.headLights.activeSelf, "the second alarm's flashes replace the first's");
		}
	}

	[Fact]
	public void TrafficProbesSeeThePlayerOnTheSideItIsOn()
	{
		using (Session s = new Session())
		{
			// x 6 keeps the player clear of lane 2 (x 4), where the traffic car is placed.
			StartAt(s, 6f);
			TrafficObstacleDetector probes = Traffic(TrafficType.Family, 20f).GetComponent<TrafficObstacleDetector>();
			foreach (float dx in new[] { -2.5f, 2.5f })
			{
				for (int i = 0; i < 15; i++)
				{
					// The player is set again on every frame, 2.5 m to one side and 5 m ahead of
					// the probes, so that its own motion does not carry it out of range.
					PlayerCar.currentTransform.position = probes.transform.position + new Vector3(dx, 0.5f, 5f);
					s.Run("frames 1");
				}
				// The probe on the player's side must see the player's root, and the probe on the
				// other side must not.
				TrafficObstacleDetector.DirectionData seeing = dx < 0 ? probes.dirLeftForward : probes.dirRightForward;
				TrafficObstacleDetector.DirectionData other = dx < 0 ? probes.dirRightForward : probes.dirLeftForward;
				Assert.True(seeing.target != null && seeing.target.root == PlayerCar.currentTransform, "the forward probe on the player's side (" + dx + ") sees it");
				Assert.False(other.target != null && other.target.root == PlayerCar.currentTransform, "the other side's does not");
			}
		}
	}

	[Fact]
	public void AnOvertakeIsReadyOnceEachWaitAndNotEveryFrameAfterIt()
	{
		using (Session s = new Session())
		{
			// With the minimum and maximum both at 1 s, every wait has the same length.
			TrafficObstacleAvoidanceTiming timing = new TrafficObstacleAvoidanceTiming { timeMin = 1f, timeMax = 1f, timeRel = 0.5f };
			int ready = 0;
			s.Run("wait 1");
			for (int i = 0; i < 125; i++)
			{
				// need is set on every frame, as a car that keeps wanting to overtake would set
				// it.
				timing.need = true;
				if (timing.ReadyCheck()) ready++;
				s.Run("frames 1");
			}
			// Exactly two ready results over 125 frames: ReadyCheck returns true once per wait,
			// not on every frame after a wait ends.
			Assert.Equal(2, ready);
		}
	}

	[Fact]
	public void PointsComeWithDistanceAndNearMissesRaiseTheMultiplier()
	{
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			float d = PlayerCar.current.distance;
			int points = Player.cash.points;
			s.Run("wait 1");
			// At least one point per 10 m, less one for rounding: 230 m gives at least 22.
			Assert.True(Player.cash.points - points >= (int)((PlayerCar.current.distance - d) / 10f) - 1);
			// Passing close to a car 30 m ahead on lane 2 raises the multiplier from 1 to 2.
			Traffic(TrafficType.Family, 30f);
			Assert.Equal(new[] { "1", "2", "2" }, s.Lines("show PlayerCarGameUI.NearMissCashMultiplier\nwait 4\nshow PlayerCarGameUI.NearMissCashMultiplier\nlabel NearMissMultiplier"));
		}
	}

	[Fact]
	public void TheRampGivesAJumpPaidByItsLength()
	{
		using (Session s = new Session())
		{
			// The test expects the story level's ramp to have been jumped after 12 s.
			s.Run(Story + "wait 12");
			string[] o = s.Lines("label JumpLength");
			Assert.EndsWith(" m", o[0]);
			Assert.True(Number(o[0]) > 10f && Player.jump.lastLength > 10f);
			// More than 100 points per metre of jump.
			Assert.True(Player.cash.points > 100 * Player.jump.lastLength);
		}
	}

	[Fact]
	public void EveryPickUpIsCollectedAndTheMagnetPullsCoins()
	{
		using (Session s = new Session())
		{
			HashSet<ItemType> got = new HashSet<ItemType>();
			s.Run(Story + "frames 1");
			// The handler is added after one frame, once the backpack exists.
			Player.backpack.onItem += i => got.Add(i.type);
			s.Run("wait 11");
			// Level 1's road must yield all nine item types within 11 s.
			Assert.Equal(new[] { ItemType.Cash, ItemType.Flash, ItemType.Invincibility, ItemType.Oil, ItemType.Anchor, ItemType.Turbo, ItemType.Repair, ItemType.Magnate, ItemType.Fuel }.OrderBy(t => t), got.OrderBy(t => t));
		}
		using (Session s = new Session())
		{
			s.Run("click FreeRunUI.OnStart\nwait 6");
			// 20 m to the side and 80 m ahead puts the coin off the car's path.
			GameObject coin = (GameObject)Object.Instantiate(Resources.Load("Items/Cash"), Car + new Vector3(-20f, 0f, 80f), Quaternion.identity);
			s.Run("wait 3");
			// A destroyed object compares equal to null, so this passes once the coin is
			// collected.
			Assert.True(coin == null, "the magnet pulls a coin from another lane");
		}
	}

	[Fact]
	public void AForbidBonusQuestRestartsItsDistanceOnlyOnAForbiddenPickUp()
	{
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			// The quest forbids Oil over a 5000 m run; AddSelf returns the object cast to
			// QuestBonus.
			QuestBonus q = (QuestBonus)new ObjectiveBonus { mask = (int)ItemType.Oil, distance = 5000, forbid = true }.AddSelf(new GameObject("Quest"));
			s.Run("wait 1");
			int picked = 0;
			q.onQuestBonus += (i, c, t) => { };
			Player.backpack.onItem += i => picked++;
			Pick(s, "Cash");
			Assert.Equal(1, picked);
			// Cash is allowed, so the distance keeps growing.
			Assert.True(q.CurrentDistance() > 10f, "an allowed pick-up keeps the run: " + q.CurrentDistance());
			Pick(s, "Oil");
			// Oil restarts the distance at almost 0.
			Assert.True(q.CurrentDistance() < 5f);
		}
	}

	[Fact]
	public void ACrashDamagesDeathOffersARecoveryAndOneIsSpent()
	{
		using (Session s = new Session())
		{
			s.Run(Story + "wait 4");
			// The right arrow drives into the roadside, which leaves HP at 0.7.
			Assert.Equal(new[] { "0.7" }, s.Lines("press RightArrow 1\nwait 3\nshow HP"));
			// 70 more damage kills the car.
			Player.damage.ReduceHP(70f);
			Assert.Equal(Death.Type.Dead, Player.death.type);
			// The recovery panel shows only after 3.5 s; using a recovery takes the count from 2
			// to 1 and restores HP to 1.
			Assert.Equal(new[] { "hidden", "shown: RecoveryButton, RecoveryCount, RecoveryCountdown", "2", "hidden", "1", "1" },
				s.Lines("show RecoveryPanel\nwait 3.5\nshow RecoveryPanel\nlabel RecoveryCount\ntap RecoveryButton\nshow RecoveryPanel\nshow ModelSettings.RecoveryCount\nshow HP"));
			Assert.Equal(Death.Type.Alive, Player.death.type);
		}
	}

	[Fact]
	public void ABarrierStandsItsFullHeightWhereverItIsPlaced()
	{
		using (Session s = new Session())
		{
			// The car must stop at the barrier at z 600 near x 12, so the barrier is solid at its
			// full height there.
			Assert.Equal(new[] { "0.7" }, s.Lines(Story + "wait 4\npress RightArrow 0.95\nwait 6\nshow HP"));
			Assert.True(Car.z < 601f && Mathf.Abs(Car.x - 12f) < 1.5f, "stopped at the barrier at z 600: " + Car);
		}
	}

	[Fact]
	public void WithNoRecoveryLeftTheShopIsTriedThenTheRunEnds()
	{
		using (Session s = new Session())
		{
			PlayerSettingsModel.Instance.RecoveryCount = 0;
			s.Run(Story + "wait 4");
			// 10 HP makes the right-arrow crash fatal.
			Player.damage.hp = 10f;
			// Without car smoke and fire turned on, DeathFire would not show.
			PerformanceController.Instance.CurrentPerfSetting.IsCarSmokeFire = true;
			// With 0 recoveries, the recovery button tries a purchase, which is cancelled; the
			// panel stays, and 5 s later the run ends.
			string[] o = s.Lines("press RightArrow 1\nwait 7\nshow DeathFire\nlabel RecoveryCount\ntap RecoveryButton\nshow InfoDialogUI.Title\nshow RecoveryPanel\nscene\nwait 5\nscene");
			Assert.Equal(new[] { "shown", "0", "PURCHASE CANCELED", "shown: RecoveryButton, RecoveryCount, RecoveryCountdown", "GameScene", "EndGameScene" }, o);
		}
	}

	[Fact]
	public void OffTheRoadOrByTheButtonTheCarIsBroughtBack()
	{
		using (Session s = new Session())
		{
			// 1.3 s of right arrow drives off the road, and the car falls below y -5.
			s.Run(Story + "wait 4\npress RightArrow 1.3\nwait 3");
			Assert.True(Car.y < -5f);
			Assert.Equal("shown: TimeTillRespawn", s.Run("show WrongWay"));
			s.Run("wait 3");
			Assert.True(Mathf.Abs(Car.y - 0.5f) < 0.2f && Mathf.Abs(Car.x) < 16f, "back on the road: " + Car);
			Assert.Equal("hidden", s.Run("show WrongWay"));
			s.Run("wait 3");
			int points = Player.cash.points;
			// A respawn costs 1000 points, but the points never drop below 0: 600 points become 0.
			Assert.Equal(new[] { "-1000 pt" }, s.Lines("tap RespawnButton\nlabel RespawnWithdraw"));
			Assert.Equal(Mathf.Max(0, points - 1000), Player.cash.points);
		}
	}

	[Fact]
	public void StoppingGetsTheCarBustedAndSoDoesAnAngryCop()
	{
		using (Session s = new Session())
		{
			// Braking 5 s shows two busted stages; 4 s more shows all six, and 3.5 s later the run
			// ends.
			string[] o = s.Lines(Story + "wait 5\npress BrakeButton 5\nshow BustedPanel\npress BrakeButton 4\nshow BustedPanel\nwait 3.5\nscene");
			Assert.Equal(new[] { "shown: Busted1, Busted2", "shown: Busted1, Busted2, Busted3, Busted4, Busted5, Busted6", "EndGameScene" }, o);
		}
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			Traffic(TrafficType.Cop, 60f);
			// A cop car 60 m ahead switches on its police lights, and then a stop shows only the
			// last stage.
			string[] o = s.Lines("wait 4.5\nshow PoliceLights\npress BrakeButton 4\nwait 3.5\nshow BustedPanel\nwait 3.5\nscene");
			Assert.Equal(new[] { "shown", "shown: Busted6", "EndGameScene" }, o);
		}
	}

	[Fact]
	public void ThePauseMenuResumesRestartsAndQuits()
	{
		using (Session s = new Session())
		{
			string[] o = s.Lines(Story + "wait 6\ntap PauseButton\nwait 1\nshow PauseUI.Resume\nlabel Distance\nwait 2\nlabel Distance\ntap ResumeButton\nwait 1\nlabel Distance");
			Assert.Equal("True", o[0]);
			// The distance does not change while the race is paused, and it grows after Resume.
			Assert.Equal(o[1], o[2]);
			Assert.True(Number(o[3]) > Number(o[2]));
			// Restart goes back to a distance of 0 and a new countdown.
			Assert.Equal(new[] { "GameScene", "0", "shown: Count3" }, s.Lines("tap PauseButton\nclick PauseUI.OnRestart\nscene\nlabel Distance\nwait 1\nshow Countdown"));
			Assert.Equal("EndGameScene", s.Run("wait 5\ntap PauseButton\nclick PauseUI.OnQuit\nwait 1\nscene"));
		}
	}

	[Fact]
	public void TheScreenshotButtonPausesTheRaceAndSharesItsPicture()
	{
		using (Session s = new Session())
		{
			string[] o = s.Lines(Story + "wait 6\ntap ScreenshotButton\nwait 1\nshow ScreenshotUI.IsVisible\nlabel Distance\nwait 1\nlabel Distance\nclick ScreenshotUI.PostToGallery\nshow InfoDialogUI.Text\nclick ScreenshotUI.PostToTwitter");
			// The screenshot pauses the race, so both distance reads are equal, and saving to the
			// gallery fails with this message.
			Assert.Equal(new[] { "True", o[1], o[1], "The screenshot could not be saved." }, o);
			System.Func<int, string> size = n =>
			{
				byte[] png = System.IO.File.ReadAllBytes(System.IO.Path.Combine(s.DataPath, "MuscleRun_" + n + ".png"));
				// PNG stores width and height big-endian in bytes 16–19 and 20–23; only the lower
				// two bytes of each are read.
				return ((png[18] << 8) | png[19]) + "x" + ((png[22] << 8) | png[23]);
			};
			Assert.Equal(new[] { "1280x720", "896x504" }, new[] { size(0), size(1) });
			float paused = Number(o[1]);
			o = s.Lines("click ScreenshotUI.Hide\nwait 1\nlabel Distance\nscene");
			Assert.True(Number(o[0]) > paused, "the race goes on: " + o[0]);
			Assert.Equal("GameScene", o[1]);
		}
	}

	[Fact]
	public void DamageFollowsTheDecelerationBetweenAFloorAndACap()
	{
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			// Braking 4 s brings the car to a stop, so each measurement starts from rest.
			s.Run("press BrakeButton 4");
			System.Func<float, float> stopFrom = kmh =>
			{
				float hp = Player.damage.hp;
				// km/h divided by 3.6 gives m/s: 20 km/h is about 5.56 m/s.
				PlayerCar.currentRigidbody.velocity = PlayerCar.currentTransform.forward * (kmh / 3.6f);
				s.Run("frames 2");
				// Zeroing the speed after two frames makes a sudden stop; three frames let the
				// damage apply.
				PlayerCar.currentRigidbody.velocity = Vector3.zero;
				s.Run("frames 3");
				return hp - Player.damage.hp;
			};
			// 10 km/h is below the floor, 20 km/h costs about 10 HP, and 150 km/h is capped at 30.
			Assert.Equal(0f, stopFrom(10f));
			Assert.InRange(stopFrom(20f), 9f, 11f);
			Assert.Equal(30f, stopFrom(150f));
			// One second of invincibility takes the damage to 0.
			Player.damage.Invincible(1f);
			Assert.Equal(0f, stopFrom(150f));
		}
	}

	[Fact]
	public void TheNearMissStreakPaysMoreUpToItsCapAndLapsesAfterFiveSeconds()
	{
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			int points = Player.cash.points;
			float m = Player.cash.effectiveMultiplier;
			Player.cash.SendMessage("OnNearMiss", Player.cash.gameObject);
			// One near miss pays the multiplier times 10, truncated: 1.5 gives 15.
			Assert.Equal((int)(m * 10), Player.cash.points - points);
			// 26 near misses in all, but the multiplier stops at 21; it stays there after 4.5 s
			// and drops back to 1 a second later.
			for (int i = 0; i < 25; i++) Player.cash.SendMessage("OnNearMiss", Player.cash.gameObject);
			Assert.Equal(new[] { "21", "21", "1" }, s.Lines("show PlayerCarGameUI.NearMissCashMultiplier\nwait 4.5\nshow PlayerCarGameUI.NearMissCashMultiplier\nwait 1\nshow PlayerCarGameUI.NearMissCashMultiplier"));
		}
	}

	[Fact]
	public void APickUpTakenAgainLastsItsFullTimeAgain()
	{
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			string[] items = { "Turbo", "Oil", "Invincibility" };
			// The same three items are picked again 3 s later.
			foreach (string item in items) Pick(s, item);
			s.Run("wait 3");
			foreach (string item in items) Pick(s, item);
			// 5.5 s after the first pick-up, turbo and slips still hold, so the second pick-up
			// restarted their time.
			s.Run("wait 2.5");
			Assert.Equal(1.5f, PlayerCar.drivetain.powerMultiplier);
			Assert.True(PlayerCar.arcader.allowSlips);
			s.Run("wait 5");
			// 10.5 s in, invincibility still holds.
			Assert.True(Player.damage.invincible);
		}
	}

	[Fact]
	public void PickUpEffectsLastTheirTime()
	{
		using (Session s = new Session())
		{
			StartAt(s, 6f);
			Pick(s, "Turbo");
			Assert.Equal(1.5f, PlayerCar.drivetain.powerMultiplier);
			Pick(s, "Anchor");
			// Anchor sets the power to 0.5 and ends the turbo.
			Assert.Equal(0.5f, PlayerCar.drivetain.powerMultiplier);
			Assert.False(Player.effects.IsUnderEffect(PlayerEffectType.Turbo));
			Pick(s, "Oil");
			Pick(s, "Invincibility");
			Pick(s, "Magnate");
			Pick(s, "Flash");
			// Dividing by the speed multiplier leaves the part of the multiplier that does not
			// depend on speed.
			float m = Player.cash.effectiveMultiplier / Player.cash.GetSpeedMultiplier();
			Assert.True(PlayerCar.arcader.allowSlips && Player.damage.invincible);
			Assert.Equal(Vector4.one, Camera.main.GetComponent<BalanceEffect>().mask);
			// After 5.1 s turbo, anchor, oil and the flash's camera mask are over, but
			// invincibility is not.
			s.Run("wait 5.1");
			Assert.Equal(1f, PlayerCar.drivetain.powerMultiplier);
			Assert.False(PlayerCar.arcader.allowSlips);
			Assert.NotEqual(Vector4.one, Camera.main.GetComponent<BalanceEffect>().mask);
			Assert.True(Player.damage.invincible);
			s.Run("wait 5");
			Assert.False(Player.damage.invincible);
			// After 10.1 s the ratio is unchanged; after 20.1 s it is half, so one of the pick-ups
			// doubled it for that long.
			Assert.Equal(m, Player.cash.effectiveMultiplier / Player.cash.GetSpeedMultiplier(), 2);
			s.Run("wait 10");
			Assert.Equal(m / 2f, Player.cash.effectiveMultiplier / Player.cash.GetSpeedMultiplier(), 2);
			Player.damage.hp = 40f;
			// Repair restores full HP from 40.
			Pick(s, "Repair");
			Assert.Equal(Player.damage.maxHP, Player.damage.hp);
		}
	}
}
