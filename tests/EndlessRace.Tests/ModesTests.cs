// The race modes and their ends, raced from the garage through Play's scenes and commands (a story level, a competition,
// a free ride with its daily event), EndGameScene's windows, then the rules they rest on: a lost competition and the
// place kept, quest objectives saved one by one, the busted cut, the doubled bonus cash and the crash count.
using System;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Xunit;

public class ModesTests
{
	/// <summary>
	/// Every test that starts in the garage sends this click before any other command.
	/// </summary>
	const string Ready = "click IfYouNeedHelpUI.Hide\n";
	/// <summary>
	/// The string ends in "Table " with no row or newline, so callers append the row and its own
	/// newline, as in Levels + "1\nclick QuestsUI.OnRace\n".
	/// </summary>
	const string Levels = "click CompetitionTableUI.Show\nselect CompetitionTableUI.Table ";
	const string FreeRide = "click FreeRunUI.Show\nclick FreeRunUI.OnStart\n";
	// After the countdown a second on the left arrow puts the car between the two left ongoing lanes: it passes the
	// traffic close (near misses) rather than running into it.
	const string Drive = "wait 4.5\npress LeftArrow 1\n";
	/// <summary>
	/// Quit leaves a race early through the pause menu and waits one second; Race then only has to
	/// wait for EndGameScene.
	/// </summary>
	const string Quit = "tap PauseButton\nclick PauseUI.OnQuit\nwait 1\n";

	/// <summary>Runs the commands, then the race until the end screen (at most 90 s).</summary>
	static void Race(Session s, string commands)
	{
		// Callers may pass an empty string when the race is already running, as the later calls in
		// these tests do.
		s.Run(commands);
		// Polls the scene every 2 s of game time, at most 45 times, so at most 90 s; any scene
		// other than GameScene stops the loop at once.
		for (int i = 0; i < 45 && s.Run("scene") == "GameScene"; i++) s.Run("wait 2");
		// Fails both when the race is still going after 90 s and when it ended in some scene other
		// than the end screen.
		Assert.Equal("EndGameScene", s.Run("scene"));
	}

	/// <summary>
	/// Fractions are cut off, so 75.9 s gives "1:15"; TimeSpan.Minutes drops whole hours, so this
	/// matches the end screen only for times under an hour.
	/// </summary>
	static string Time(float seconds)
	{
		TimeSpan t = new TimeSpan(0, 0, (int)seconds);
		return string.Format("{0:0}:{1:00}", t.Minutes, t.Seconds);
	}

	/// <summary>
	/// Each read searches the loaded scene again; with no manager there the cast yields null and
	/// any query through it throws.
	/// </summary>
	static SimpleSQLManager Db { get { return (SimpleSQLManager)UnityEngine.Object.FindObjectOfType(typeof(SimpleSQLManager)); } }

	static T Row<T>(string sql) where T : new()
	{
		// First throws when the query returns no row, so a missing record fails the test rather
		// than yielding a default.
		return Db.Query<T>(sql).First();
	}

	[Fact]
	public void AStoryLevelTracksItsFourObjectivesSavesThemAndOffersItsCompetitionNext()
	{
		using (Session s = new Session())
		{
			// The extra 4.5 s after Drive gives the objectives time to change state before their
			// four rows are read.
			s.Run(Ready + Levels + "1\nclick QuestsUI.OnRace\n" + Drive + "wait 4.5");
			Assert.Equal(new[] { "3", "3", "3", "1" }, s.Lines("show QuestsUI.Table.0.State\nshow QuestsUI.Table.1.State\nshow QuestsUI.Table.2.State\nshow QuestsUI.Table.3.State"));
			Race(s, "");
			Assert.Equal(30, PlayerPrefs.GetInt("quest"));
			Assert.True(EndGameArgs.currentArgs.nextActive);
			// Both races' totals are kept so that the last assertion can check the money they add
			// up to.
			int story = EndGameArgs.currentArgs.totalCash;
			// The script walks the end screen in order: quest name, Next and 6 s to the finish
			// page, then Next to the next-race card, whose Race button must lead back to
			// GameScene.
			Assert.Equal(new[] { "CompName1", "FINISHED", "shown: Quest1Name, Quest1Desc, Quest1Done", "shown: Quest4Name, Quest4Desc, Quest4Done",
				"hidden", "shown", "shown: HasNextRace", "LEVEL 1", "comp_1", "2000", "1:00", "GameScene" }, s.Lines(
				"label QuestName\ntap Next\nwait 6\nlabel FinishText\nshow Quest1\nshow Quest4\nshow Restart\nshow RestartGrayed\nshow NextRace\n" +
				"tap Next\nlabel NextLevel\nlabel NextTitle\nlabel Reward1\nlabel Time1\ntap Race\nscene"));
			Assert.Equal(GameSceneArgs.RaceModes.Competition, GameSceneArgs.Instance.Get().RaceMode);
			Assert.IsType<CompetitionDistance>(Player.competiton);
			Race(s, Drive);
			int competition = EndGameArgs.currentArgs.totalCash;
			Assert.Equal("GarageScene", s.Run("tap Next\ntap Garage\nscene"));
			// The sum assumes a starting balance of 50000; with totals of 1200 and 3500 the garage
			// would show 54700.
			Assert.Equal(50000 + story + competition, Session.Money);
		}
	}

	[Fact]
	public void ACompetitionWonFromTheGarageShowsItsPlacePaysItsRewardAndOpensTheNextLevel()
	{
		using (Session s = new Session())
		{
			// 30 is the value the first test reads after level 1's four objectives, so level 1's
			// competition row must be active. The write comes before Restart so that the new
			// session starts from it.
			PlayerPrefs.SetInt("quest", 30);
			s.Restart();
			Assert.Equal("True", s.Run(Ready + Levels + "1\nshow CompetitionTableUI.Table.1.IsActive"));
			Race(s, "click CompetitionUI.OnRace\n" + Drive);
			EndGameArgs a = EndGameArgs.currentArgs;
			// The message prints place and time so that a slow or lost run shows why it failed.
			Assert.True(a.success && a.place == 1 && a.reward == 2000 && a.time < 60f, "1st place under 1:00: " + a.place + " " + a.time);
			// The end screen's total must be exactly the four parts: 300 points cash, 150 bonus,
			// 1000 achievements and the 2000 reward give 3450.
			int total = a.pointsCash + a.bonusCash + a.achievementsCash + a.reward;
			Assert.Equal(total, a.totalCash);
			// After the win, the next quest must be level 2's first objective, and level 2's
			// competition row must already carry the first-place flag.
			Assert.Equal(new[] { Time(a.time), "YOU WON", "You are number 1!", "shown", "hidden", "WIN", "2000", total.ToString(), Time(a.time),
				"LN2_1", "GarageScene", (50000 + total).ToString(), "True", "level 2" }, s.Lines(
				"label CompTime\nlabel YouWin\nlabel YouAreNumber\nshow Cup1\nshow Cup2\ntap Next\nwait 6\nlabel FinishText\nlabel CompetitionCash\nlabel Total\nlabel CompTop1\n" +
				"tap Next\nlabel NextQuest1Name\ntap Back\ntap Garage\nscene\nshow SettingsUI.Money\n" + Levels + "2\nshow CompetitionTableUI.Table.1.IsFirstPlace\nshow QuestsUI.Level"));
			// Winning the competition clears the saved objective value back to 0.
			Assert.Equal(0, PlayerPrefs.GetInt("quest"));
			Assert.Equal(1, Row<Competition>("SELECT * FROM Competition WHERE Id = 1").Place);
			Assert.Equal(1, Row<EndlessRace.PlayerStatistics>("SELECT * FROM PlayerStatistics WHERE Key = 'Number of victories in all competitions'").Value);
		}
	}

	[Fact]
	public void AFuelCompetitionShowsItsTargetPanelAndFuelGaugeAndIsWonOnTheFuelItStartsWith()
	{
		using (Session s = new Session())
		{
			// The level is set before Restart so that competition row 5 can be picked.
			PlayerPrefs.SetInt("QuestLevel", 9);
			s.Restart();
			// The fuel gauge is read once right after the countdown and again 34 s later.
			string[] o = s.Lines(Ready + Levels + "5\nclick CompetitionUI.OnRace\n" + Drive + "label DistanceGoal\nlabel RemainTimeTarget\nshow FuelGauge\nwait 34\nshow FuelGauge");
			Assert.Equal(new[] { "2.0", "First place time" }, o.Take(2));
			// Counts the comma-separated parts that hold "Fuel" followed by a digit: "shown:
			// Fuel1, Fuel2, Fuel3" gives 3.
			Func<string, int> lit = g => g.Split(',').Count(d => System.Text.RegularExpressions.Regex.IsMatch(d, @"Fuel\d"));
			// The gauge must lose segments but not run empty, so the starting fuel lasts the whole
			// race.
			Assert.True(lit(o[3]) < lit(o[2]) && lit(o[3]) > 0, "the gauge goes down: " + o[2] + " -> " + o[3]);
			Race(s, "");
			Assert.True(EndGameArgs.currentArgs.success && EndGameArgs.currentArgs.reward == 4000);
		}
	}

	[Fact]
	public void AFreeRidePaysTheDailyEventsLotteryBoxOnceAndAddsEachRunsMoney()
	{
		using (Session s = new Session())
		{
			Race(s, Ready + FreeRide + "wait 25\n" + Quit);
			// LotteryCount is 1 after the first run and is still 1 after the second run below, so
			// the box is paid only once.
			Assert.Equal(1, PlayerPrefs.GetInt("LotteryCount"));
			Assert.Equal(2, PlayerPrefs.GetInt("RecoveryCount"));
			EndGameArgs a = EndGameArgs.currentArgs;
			int first = a.totalCash;
			Assert.True(a.achievements.Contains("achv_driving_1") && a.achievementsCash >= 1000);
			// "tap Next" on the end screen must restart the free ride, and a free ride must show
			// no quest rows.
			Assert.Equal(new[] { "FINISHED", a.totalPoints.ToString(), a.bonusCash.ToString(), first.ToString(), "Speed I", "1000", "GameScene", "0" }, s.Lines(
				"wait 6\nlabel FinishText\nlabel Points\nlabel BonusCash\nlabel Total\ntap Icon\nlabel AchievementName\nlabel AchievementReward\n" +
				"tap Next\nscene\nshow QuestsUI.Table.Count"));
			Race(s, "wait 10\n" + Quit);
			int second = EndGameArgs.currentArgs.totalCash;
			Assert.Equal("GarageScene", s.Run("tap Garage\nscene"));
			Assert.Equal(1, PlayerPrefs.GetInt("LotteryCount"));
			// Both runs' totals are added to the starting 50000.
			Assert.Equal(50000 + first + second, Session.Money);
			Assert.True(Row<EndlessRace.PlayerStatistics>("SELECT * FROM PlayerStatistics WHERE Key = 'Total distance'").Value > 1000);
			// TopFree is stored as '|'-separated fields; the first must hold the first run's
			// points.
			Assert.Equal(a.totalPoints, int.Parse(PlayerPrefs.GetString("TopFree").Split('|')[0]));
		}
	}

	[Fact]
	public void TheRepeatingLastDailyEventMustBeCompletedAgainEachDay()
	{
		using (Session s = new Session())
		{
			PlayerEventsModel.DailyEventsSet events = PlayerEventsModel.Instance.Events;
			// The chained assignment sets both the event id and the streak to 3.
			events.CurrentEventId = events.DaysInStreak = 3;
			events.CurrentDailyEvent.IsCompleted = true;
			// A start four days back with a streak of 3 lets the next start count a fourth day.
			events.InitialDateTime = DateTime.Now.AddDays(-4);
			PlayerEventsModel.Instance.Save();
			s.Restart();
			events = PlayerEventsModel.Instance.Events;
			// After the restart the streak has grown to 4 and the repeating event must be done
			// again.
			Assert.Equal(4, events.DaysInStreak);
			Assert.False(events.CurrentDailyEvent.IsCompleted);
			// One more day back leaves a gap the streak does not cover, and the test expects the
			// streak to reset to 0 after the restart.
			events.InitialDateTime = events.InitialDateTime.AddDays(-1);
			PlayerEventsModel.Instance.Save();
			s.Restart();
			Assert.Equal(0, PlayerEventsModel.Instance.Events.DaysInStreak);
		}
	}

	[Fact]
	public void TheEndScreenAloneShowsALostCompetitionAndItsRetryRacesItAgain()
	{
		using (Session s = new Session())
		{
			// The arguments are built by hand on an object kept across scene loads, so
			// EndGameScene finds them without a race being run.
			GameObject g = new GameObject("EndGameArgs");
			UnityEngine.Object.DontDestroyOnLoad(g);
			EndGameArgs a = g.AddComponent<EndGameArgs>();
			a.type = EndGameArgs.Type.Competition;
			a.place = 4; a.compIndex = 2; a.level = 3; a.time = 75f; a.totalPoints = 2345; a.pointsCash = 23; a.totalCash = a.totalCashEarned = 23;
			// The restart button needs these scene arguments to know which competition to race
			// again.
			GameSceneArgs.Instance.Set(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Competition, 2, false));
			Application.LoadLevel("EndGameScene");
			// "frames 2" lets the scene start before it is read; time 75 s shows as "1:15", and a
			// lost race shows an empty place text and no cup.
			Assert.Equal(new[] { "EndGameScene", "CompName2", "1:15", "YOU LOST", "", "hidden", "LOSE", "2345", "0", "23", "hidden", "shown alpha 0: TotalEarnedRow", "GameScene" },
				s.Lines("frames 2\nscene\nlabel CompName\nlabel CompTime\nlabel YouWin\nshow YouAreNumber\nshow Cup1\ntap Next\nwait 6\nlabel FinishText\n" +
				"label Points\nlabel CompetitionCash\nlabel Total\nshow QuestCashRow\nshow BustedPanel\ntap Restart\nscene"));
			// The race started by Restart must be competition 2, the index given above.
			Assert.Equal(2, Player.competiton.index);
		}
	}

	[Fact]
	public void ARaceWonAfterARetryOffersOnlyTheNextRaceItQueued()
	{
		using (Session s = new Session())
		{
			GameSceneArgs args = GameSceneArgs.Instance;
			args.Set(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Competition, 1, false));
			args.Push(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Story, 1, false));
			// CollapseToPrevious drops the pushed story entry, and the story entry pushed after it
			// must be the only race left: no more arguments remain, and GetNext returns that story
			// entry.
			args.CollapseToPrevious();
			args.Push(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Story, 1, false));
			Assert.False(args.HasMoreArgs());
			Assert.Equal(GameSceneArgs.RaceModes.Story, args.GetNext().RaceMode);
		}
	}

	[Fact]
	public void ALostCompetitionPaysNoRewardKeepsItsBestPlaceAndOffersTheLevelsCompetition()
	{
		using (Session s = new Session())
		{
			PlayerPrefs.SetInt("QuestLevel", 3);
			s.Restart();
			// Eight seconds and a quit are not enough to win, so the run ends in 4th place.
			Race(s, Ready + Levels + "2\nclick CompetitionUI.OnRace\nwait 8\n" + Quit);
			// A lost race pays no competition cash, and the next card offers comp_3 with its 3000
			// reward.
			Assert.Equal(new[] { "YOU LOST", "LOSE", "0", "comp_3", "3000" }, s.Lines("label YouWin\ntap Next\nwait 6\nlabel FinishText\nlabel CompetitionCash\ntap Next\nlabel NextTitle\nlabel Reward1"));
			Assert.Equal(4, EndGameArgs.currentArgs.place);
			Assert.Equal(3, PlayerPrefs.GetInt("QuestLevel"));
			Assert.Equal(4, Row<Competition>("SELECT * FROM Competition WHERE Id = 2").Place);
			CompetitionModel model = (CompetitionModel)UnityEngine.Object.FindObjectOfType(typeof(CompetitionModel));
			// Of the places 2, 3, 1 and 2, only the improvements stick, so the best place, 1,
			// remains stored.
			foreach (int place in new[] { 2, 3, 1, 2 }) model.UpdatePlace(2, place);
			Assert.Equal(1, Row<Competition>("SELECT * FROM Competition WHERE Id = 2").Place);
			// A stored place of 0 counts as no place yet, so any real place replaces it.
			Db.Execute("UPDATE Competition SET Place = 0 WHERE Id = 3");
			model.UpdatePlace(3, 2);
			Assert.Equal(2, Row<Competition>("SELECT * FROM Competition WHERE Id = 3").Place);
		}
	}

	[Fact]
	public void AStoryRideQuitEarlySavesTheDoneObjectivesAndTheRetryOffersOnlyTheRest()
	{
		using (Session s = new Session())
		{
			// Quitting after 8 s ends level 1 with only some objectives done.
			Race(s, Ready + Levels + "1\nclick QuestsUI.OnRace\nwait 8\n" + Quit);
			// The saved value after the early quit must be 16, below the 30 a finished level 1
			// leaves.
			Assert.Equal(16, PlayerPrefs.GetInt("quest"));
			Assert.Equal(new[] { "shown: Quest1Name, Quest1Desc, Quest1Done", "LN1_4", "shown: Quest2Name, Quest2Desc, Quest2NotDone", "shown", "GameScene" },
				s.Lines("show Quest1\nlabel Quest1Name\nshow Quest2\nshow Restart\ntap Restart\nscene"));
			// Each row text is split after "QuestName=" and cut at the next comma, so
			// "…QuestName=LN1_2, …" yields "LN1_2"; the retry must list only the three objectives
			// not yet done.
			Assert.Equal(new[] { "LN1_1", "LN1_2", "LN1_3" }, s.Lines("show QuestsUI.Table").Select(r => r.Split(new[] { "QuestName=" }, 0)[1].Split(',')[0]));
		}
	}

	[Fact]
	public void BustedCutsAQuarterOffTheRunsCashButNotTheAchievementsAndTheTyresWear()
	{
		using (Session s = new Session())
		{
			// The garage must be running before the database is reached through Db.
			s.Run(Ready);
			Db.Execute("UPDATE CarTires SET Wear = 3 WHERE CarId = 1");
			// Holding the brake for 14 s of the free ride stops the car long enough to be busted.
			Race(s, FreeRide + "wait 12\npress BrakeButton 14");
			EndGameArgs a = EndGameArgs.currentArgs;
			Assert.Equal(Death.Type.Busted, a.deathType);
			// A quarter comes off points and bonus cash but not off achievements: with 400 + 200
			// and 1000 in achievements, (int)(0.75 × 600) + 1000 = 1450.
			int cut = (int)(0.75f * (a.pointsCash + a.bonusCash)) + a.achievementsCash;
			Assert.Equal(cut, a.totalCashEarned);
			Assert.True(cut < a.totalCash);
			Assert.Equal(new[] { "BUSTED", a.totalCash.ToString(), "shown alpha 1: TotalEarnedRow", cut.ToString() }, s.Lines("wait 8\nlabel FinishText\nlabel Total\nshow BustedPanel\nlabel TotalEarned"));
			Assert.Equal(50000 + cut, Session.Money);
			// One race wears the tyres from 3 down to 2.
			Assert.Equal(2, Row<EndlessRace.Cars.CarTires>("SELECT * FROM CarTires WHERE CarId = 1").Wear);
		}
	}

	[Fact]
	public void ACrashedRunCountsACrashAndAQuitRunDoesNot()
	{
		using (Session s = new Session())
		{
			s.Run(Ready);
			// With no recoveries left, the crashed run reaches the end screen within Race's
			// polling.
			PlayerSettingsModel.Instance.RecoveryCount = 0;
			// Returns the statistics row's description and value as shown in the garage, then the
			// stored count, all on one line.
			Func<string, string> crashes = commands =>
			{
				Race(s, commands);
				return s.Run("tap Garage\ntap StatisticsButton\nshow StatisticsUI.StatisticsTable.3.Description\nshow StatisticsUI.StatisticsTable.3.Value").Replace("\n", " ") + " " +
					Row<EndlessRace.PlayerStatistics>("SELECT * FROM PlayerStatistics WHERE Key = 'Number of crashes'").Value;
			};
			s.Run(FreeRide + "wait 6");
			Player.damage.ReduceHP(100f);
			// The crash counts once in both the screen and the database.
			Assert.Equal("Number of crashes 1 1", crashes("wait 1"));
			s.Run("click StatisticsUI.Hide\n" + FreeRide + "wait 6");
			// A quit run leaves the count at 1.
			Assert.Equal("Number of crashes 1 1", crashes(Quit));
		}
	}

	[Fact]
	public void DoubleMoneyDoublesTheBonusCash()
	{
		int[] bonus = new int[2];
		// Each flag value gets its own session, so the runs start alike and differ only in
		// DoubleMoney.
		for (int i = 0; i < 2; i++)
			using (Session s = new Session())
			{
				s.Run(Ready);
				PlayerSettingsModel.Instance.DoubleMoney = i == 1;
				Race(s, FreeRide + "wait 15\n" + Quit);
				bonus[i] = EndGameArgs.currentArgs.bonusCash;
			}
		Assert.True(bonus[0] > 0);
		// The doubled run must have exactly twice the bonus, and the first assertion keeps a zero
		// bonus from passing as 0 = 2 × 0.
		Assert.Equal(2 * bonus[0], bonus[1]);
	}
}
