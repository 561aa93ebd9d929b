// The garage jobs, each run through Play's own GarageScene builder and typed commands in a fresh persistentDataPath,
// then the rules they rest on (money checks, stage caps, what is saved).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test feeds a newline-separated command script (click, tap, select, set, type, key, wait,
/// frames, scene, show) to a Session. It then compares the strings that the scene and show commands
/// return, in order, with an expected array, so adding or removing one show shifts every later
/// index. Some tests also read singletons such as PlayerSettingsModel.Instance,
/// CarBuyedStagesModel.Instance or GameSceneArgs.Instance directly, and calling Restart inside one
/// session checks what survives a new start. Run wraps the one-script case. The singletons and the
/// static Host and EtceteraAndroid records are shared by every test, and the assembly turns off
/// xUnit parallelization, so no two tests touch that state at once.
/// </summary>
public class GarageTests
{
	// Closes the first-start help dialog and lets the camera reach the selected car.
	const string Ready = "click IfYouNeedHelpUI.Hide\nwait 1\n";
	// Enters upgrade mode (the upgrade button hides the car table; its fade-out opens the category table).
	const string Upgrade = "tap UpgradeButton\nwait 1\n";
	/// <summary>
	/// Reads the material name on the body of the first CarInfo entry. The paint test reads it
	/// before, during and after a preview to see which paint the car carries.
	/// </summary>
	const string Body = "show ModelCarPaint.CarInfo.0.CarBody.renderer.sharedMaterial.name";

	/// <summary>
	/// The session is disposed before the lines come back, but singletons it filled stay readable
	/// afterwards. The race-start tests rely on this when they read GameSceneArgs.Instance after
	/// Run.
	/// </summary>
	static string[] Run(string commands)
	{
		using (Session s = new Session()) return s.Lines(commands);
	}

	[Fact]
	public void FirstStartSetsTheDefaultsAndAsksIfYouNeedHelpOnce()
	{
		using (Session s = new Session())
		{
			// The first string comes from scene and the other six from the show commands: a fresh
			// start gives 50000 money, the magnet on, the help dialog open, sensitivity 5 and
			// traction assist on.
			Assert.Equal(new[] { "GarageScene", "50000", "True", "True", "AutoAccelerateLRArrowsBreak", "5", "True" },
				s.Lines("scene\nshow SettingsUI.Money\nshow ModelSettings.IsMagnet\nshow IfYouNeedHelpUI.IsVisible\nshow ModelSettings.ControlScheme\nshow ModelSettings.SteeringSensitivity\nshow ModelSettings.TractionAssist"));
			// Only a lower bound on the magnet stock is checked.
			Assert.True(PlayerSettingsModel.Instance.MagnetCount >= 3);
			// Restart keeps the saved data, so the second start reads GameStartsNumber 2, keeps
			// the money and does not show the help dialog again.
			s.Restart();
			Assert.Equal(new[] { "50000", "False", "2" }, s.Lines("show SettingsUI.Money\nshow IfYouNeedHelpUI.IsVisible\nshow ModelSettings.GameStartsNumber"));
		}
	}

	[Fact]
	public void ThePerformanceSettingsLoadWhenAnotherScriptReadsTheControllerBeforeItWakes()
	{
		using (Session s = new Session())
		{
			// Destroying the running controller makes Play.Common.Performance build a new one
			// inside Host.Build.
			Object.DestroyImmediate(PerformanceController.Instance.gameObject);
			PerformanceController performance = null;
			// This assertion runs inside the build callback, before any frame, so Instance must
			// already point at the new controller at that moment.
			Host.Build(() => { performance = Play.Common.Performance(); Assert.Same(performance, PerformanceController.Instance); });
			s.Run("frames 1");
			// After one frame it must still be the same object, so waking does not replace it with
			// another.
			Assert.Same(performance, PerformanceController.Instance);
		}
	}

	[Fact]
	public void ArrowsAndTableSelectACarAndShowItsPriceAndBars()
	{
		// The right arrow from the starting car gives Coupe at 20000, and row 3 is Muscle with
		// both arrows shown. Two left arrows from row 3 come back to Compact, whose buy button is
		// hidden because it is already owned.
		Assert.Equal(new[] { "Coupe", "20000", "True", "x1.2", "Muscle", "True", "True", "Compact", "False" }, Run(Ready +
			"click PlayerCarUI.OnRightArrowClick\nshow PlayerCarUI.SelectedCarName\nshow PlayerCarUI.Price\nshow PlayerCarUI.IsBuyButtonVisible\nshow PlayerCarUI.ProfitCoefficient\n" +
			"select PlayerCarUI.CarsTable 3\nwait 1\nshow PlayerCarUI.SelectedCarName\nshow PlayerCarUI.IsLeftArrowVisible\nshow PlayerCarUI.IsRightArrowVisible\n" +
			"click PlayerCarUI.OnLeftArrowClick\nclick PlayerCarUI.OnLeftArrowClick\nshow PlayerCarUI.SelectedCarName\nshow PlayerCarUI.IsBuyButtonVisible"));
	}

	[Fact]
	public void TheBarsFollowACarWithLowerStatsThanTheOneShownBefore()
	{
		const string bars = "show CarUpgradeProgressBarsUI.UpgradableCarAcceleration\nshow CarUpgradeProgressBarsUI.UpgradableCarSpeed\n";
		// Row 6 is selected between the two reads. After returning to row 1, the car shown first,
		// both bars must equal their first values, so the bars have to fall as well as rise.
		string[] shown = Run(Ready + bars + "select PlayerCarUI.CarsTable 6\nselect PlayerCarUI.CarsTable 1\n" + bars);
		Assert.Equal(shown.Take(2), shown.Skip(2));
	}

	[Fact]
	public void TheCameraArrivesAtACarFromEitherSideOfYawZero()
	{
		using (Session s = new Session())
		{
			s.Run(Ready + "click PlayerCarUI.OnRightArrowClick\nwait 1");
			CameraToPosition camera = CameraToPosition.Instance.GetComponent<CameraToPosition>();
			// Yaw -5 reads back as 355 through eulerAngles, because Normalize adds 360 to a
			// negative angle, so the camera starts just across the 0/360 seam. Half a second after
			// SetMoveToPosState it must be in RotateOver.
			camera.transform.rotation = Quaternion.Euler(0f, -5f, 0f);
			camera.SetMoveToPosState();
			s.Run("wait 0.5");
			Assert.Equal(CameraToPosition.States.RotateOver, camera.state);
		}
	}

	[Fact]
	public void AButtonsColliderCoversItsSlicedSpriteWhateverThePivot()
	{
		using (Session s = new Session())
		{
			UIUpdateCollider updater = new GameObject("Button").AddComponent<UIUpdateCollider>();
			BoxCollider box = updater.gameObject.AddComponent<BoxCollider>();
			UISlicedSprite sprite = new GameObject("Background").AddComponent<UISlicedSprite>();
			// The button sits at the origin with unit scale, so the sprite's local position and
			// scale set below are also its values relative to the collider.
			sprite.transform.parent = updater.transform;
			sprite.transform.localPosition = new Vector3(10f, 20f, 0f);
			sprite.transform.localScale = new Vector3(200f, 40f, 1f);
			updater.targetTransform = sprite.transform;
			// With the Bottom pivot the 40-high sprite extends upward from its position, so the
			// collider centre is at y = 20 + 40 / 2 = 40. With Center the centre is the position
			// itself, (10, 20, 0).
			sprite.pivot = UIWidget.Pivot.Bottom;
			s.Run("frames 1");
			Assert.Equal(new Vector3(10f, 40f, 0f), box.center);
			sprite.pivot = UIWidget.Pivot.Center;
			s.Run("frames 1");
			Assert.Equal(new Vector3(10f, 20f, 0f), box.center);
		}
	}

	[Fact]
	public void BuyingACarTakesItsPriceAfterTheConfirmAndTheCarStaysOwned()
	{
		using (Session s = new Session())
		{
			// Calling BuySecondCar directly on the model does not yet earn achv_garage_1. The
			// achievement is expected only after the confirmed purchase below.
			PlayerAchievementsModel.Instance.BuySecondCar();
			Assert.False(PlayerAchievementsModel.Instance.IsAchievementAchieved("achv_garage_1"));
			// The money stays 50000 while the confirm dialog is open and drops to 30000 = 50000 -
			// 20000 only after OnConfirmed. Coupe is row 2 of the cars table.
			Assert.Equal(new[] { "True", "Coupe", "50000", "30000", "False", "True", "True" }, s.Lines(Ready +
				"click PlayerCarUI.OnRightArrowClick\nclick PlayerCarUI.OnBuy\nshow ConfirmDialogUI.IsVisible\nshow ConfirmDialogUI.Text\nshow SettingsUI.Money\n" +
				"click ConfirmDialogUI.OnConfirmed\nshow SettingsUI.Money\nshow PlayerCarUI.IsBuyButtonVisible\nshow PlayerCarUI.CarsTable.2.IsBought\nshow PlayerCarUI.CarsTable.2.IsSelected"));
			// The static Session.Money must agree with the 30000 shown in the garage.
			Assert.Equal(30000, Session.Money);
			Assert.True(PlayerAchievementsModel.Instance.IsAchievementAchieved("achv_garage_1"));
			// After Restart the selection, the ownership and the charged money are all read back
			// from saved data.
			s.Restart();
			Assert.Equal(new[] { "Coupe", "True", "30000" }, s.Lines("show PlayerCarUI.SelectedCarName\nshow PlayerCarUI.CarsTable.2.IsBought\nshow SettingsUI.Money"));
		}
	}

	[Fact]
	public void ACarDearerThanTheMoneyOpensNotEnoughMoneyAndChargesNothing()
	{
		// Hotrod at row 6 costs more than the 50000 starting money. The not-enough-money panel
		// opens instead of the confirm dialog, and nothing is charged or marked bought.
		Assert.Equal(new[] { "Hotrod", "True", "False", "50000", "False" }, Run(Ready +
			"select PlayerCarUI.CarsTable 6\nshow PlayerCarUI.SelectedCarName\nclick PlayerCarUI.OnBuy\nshow NotEnoughMoneyUI.IsVisible\nshow ConfirmDialogUI.IsVisible\nshow SettingsUI.Money\nshow PlayerCarUI.CarsTable.6.IsBought"));
	}

	[Fact]
	public void UpgradeModeOpensTheCategoriesAndBackLeavesIt()
	{
		// The category table has 9 rows: the other tests use row 0 for Engine, rows 1 to 3 for
		// stage tables, 4 for Paint, 5 for Tint, 6 for Wheels, 7 for Exhaust and 8 for the plate.
		// One Back from the Engine stage table returns to the category table and hides UpgradeUI.
		// The car table stays hidden and the action buttons show.
		Assert.Equal(new[] { "True", "False", "True", "9", "Engine", "True", "False", "False", "True", "True" }, Run(Ready + Upgrade +
			"show UpgradeSelectTableUI.IsVisible\nshow PlayerCarUI.IsCarsTableVisible\nshow UpgradeUI.IsVisible\nshow UpgradeSelectTableUI.Table.Count\n" +
			"select UpgradeSelectTableUI.Table 0\nshow UpgradeTypesUI.ActiveType\nshow UpgradeUI.IsVisible\n" +
			"click BackButtonUI.OnClick\nwait 1\nshow UpgradeSelectTableUI.IsVisible\nshow UpgradeUI.IsVisible\nshow PlayerCarUI.IsCarsTableVisible\nshow ActionButtonsUI.IsVisible"));
	}

	[Fact]
	public void BuyingAnEngineStageWritesTheStagesAndRaisesTheBars()
	{
		using (Session s = new Session())
		{
			// Indexes of shown: 0 acceleration before, 1 row 0 price, 2 confirm text, 3 row 0
			// bought, 4 row 1 locked, 5 acceleration after, 6 money.
			string[] shown = s.Lines(Ready + Upgrade + "select UpgradeSelectTableUI.Table 0\nshow CarUpgradeProgressBarsUI.UpgradableCarAcceleration\nshow UpgradeUI.Table.0.Price\n" +
				"select UpgradeUI.Table 0\nshow ConfirmDialogUI.Text\nclick ConfirmDialogUI.OnConfirmed\nshow UpgradeUI.Table.0.IsBought\nshow UpgradeUI.Table.1.IsLocked\nshow CarUpgradeProgressBarsUI.UpgradableCarAcceleration\nshow SettingsUI.Money");
			int price = int.Parse(shown[1]);
			// Buying row 0 unlocks row 1.
			Assert.Equal(new[] { "ENGINE1_NAME", "True", "False" }, shown.Skip(2).Take(3));
			Assert.True(float.Parse(shown[5]) > float.Parse(shown[0]));
			// Worked example: a row 0 price of p leaves 50000 - p.
			Assert.Equal((50000 - price).ToString(), shown[6]);
			EndlessRace.Cars.PlayerCar car = ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar;
			// Bought stages start at 1, as the locked-row test reads before any purchase, so one
			// purchase makes 2. The installed engine upgrade reads 1.
			Assert.Equal(2, CarBuyedStagesModel.Instance.QueryStages(car).Engine);
			Assert.Equal(1, CarInstalledUpgradesModel.Instance.QueryCurrentllyInstalledUpgrades(car.Id).Engine);
			Assert.True(PlayerAchievementsModel.Instance.IsAchievementAchieved("achv_garage_5"));
		}
	}

	[Fact]
	public void PaintIsPreviewedBoughtAndRevertedToTheActiveOneOnLeaving()
	{
		// Red at row 2 costs 1000, taking the money from 50000 to 49000. The row 3 blue preview
		// made after the purchase is dropped on Back. The body then returns to red, the bought and
		// active paint, not to the stock paint it started with.
		Assert.Equal(new[] { "compact_body_stock", "True", "red", "compact_body_red", "49000", "True", "True", "compact_body_blue", "compact_body_red" }, Run(Ready +
			Body + "\n" + Upgrade + "select UpgradeSelectTableUI.Table 4\nshow PaintUI.IsVisible\nshow PaintUI.Table.2.Name\nselect PaintUI.Table 2\n" + Body +
			"\nclick PaintUI.OnBuyTableItem\nclick ConfirmDialogUI.OnConfirmed\nshow SettingsUI.Money\nshow PaintUI.Table.2.IsBought\nshow PaintUI.Table.2.IsActive\n" +
			"select PaintUI.Table 3\n" + Body + "\nclick BackButtonUI.OnClick\nwait 1\n" + Body));
	}

	[Fact]
	public void APaintPreviewKeepsTheSimpleCarShaderSetting()
	{
		using (Session s = new Session())
		{
			// The flag is set before the preview and must be unchanged after a paint row is
			// selected.
			PerformanceController.Instance.CurrentPerfSetting.IsSimpleCarShader = true;
			s.Run(Ready + Upgrade + "select UpgradeSelectTableUI.Table 4\nselect PaintUI.Table 2");
			Assert.True(PerformanceController.Instance.CurrentPerfSetting.IsSimpleCarShader);
		}
	}

	[Fact]
	public void TintIsPreviewedBoughtAndRevertedOnLeaving()
	{
		const string windows = "show ModelCarPaint.CarInfo.0.CarWindows.renderer.sharedMaterial.name";
		// The blue gradient at row 2 costs 2000, taking the money from 50000 to 48000. The row 3
		// red preview is dropped on Back and the windows return to the bought blue tint.
		Assert.Equal(new[] { "True", "compact_tint_blue_grad", "48000", "True", "compact_tint_red_grad", "compact_tint_blue_grad" }, Run(Ready + Upgrade +
			"select UpgradeSelectTableUI.Table 5\nshow TintUI.IsVisible\nselect TintUI.Table 2\n" + windows + "\nclick TintUI.OnBuyTableItem\nclick ConfirmDialogUI.OnConfirmed\n" +
			"show SettingsUI.Money\nshow TintUI.Table.2.IsBought\nselect TintUI.Table 3\n" + windows + "\nclick BackButtonUI.OnClick\nwait 1\n" + windows));
		Assert.True(PlayerAchievementsModel.Instance.IsAchievementAchieved("achv_garage_9"));
	}

	static string Wheel()
	{
		// Returns the name of the first child under the front-left wheel of the first CarInfo
		// entry, or null when that wheel has no children.
		foreach (Transform t in CarWheelsModel.Instance.CarInfo[0].CarWheelFL.transform) return t.name;
		return null;
	}

	[Fact]
	public void WheelsArePreviewedBoughtInstalledAndRevertedOnLeaving()
	{
		using (Session s = new Session())
		{
			// Previewing row 5 puts wheel_02 on the car before anything is bought.
			s.Run(Ready + Upgrade + "select UpgradeSelectTableUI.Table 6\nselect WheelsUI.Table 5");
			Assert.Equal("wheel_02(Clone)", Wheel());
			// Row 4 is "Wheels 2" and costs 1500, taking the money from 50000 to 48500; once
			// confirmed it is both bought and selected.
			Assert.Equal(new[] { "Wheels 2", "48500", "True", "True" }, s.Lines("select WheelsUI.Table 4\nclick WheelsUI.OnBuyTableItem\nshow ConfirmDialogUI.Text\nclick ConfirmDialogUI.OnConfirmed\nshow SettingsUI.Money\nshow WheelsUI.Table.4.IsBought\nshow WheelsUI.Table.4.IsSelected"));
			// Leaving after previewing row 7 must drop that preview. The car must carry wheel_01
			// both then and after Restart, so wheel_01 is what was saved.
			s.Run("select WheelsUI.Table 7\nclick BackButtonUI.OnClick\nwait 1");
			Assert.Equal("wheel_01(Clone)", Wheel());
			s.Restart();
			Assert.Equal("wheel_01(Clone)", Wheel());
		}
	}

	[Fact]
	public void AnExhaustIsBoughtInstalledAndAddsToTheAccelerationBar()
	{
		using (Session s = new Session())
		{
			// Indexes of shown: 0 acceleration before, 1 confirm text, 2 money, 3 row 2 bought, 4
			// acceleration after leaving upgrade mode.
			string[] shown = s.Lines(Ready + "show CarUpgradeProgressBarsUI.UpgradableCarAcceleration\n" + Upgrade + "select UpgradeSelectTableUI.Table 7\nselect ExhaustUI.Table 2\n" +
				"click ExhaustUI.OnBuyTableItem\nshow ConfirmDialogUI.Text\nclick ConfirmDialogUI.OnConfirmed\nshow SettingsUI.Money\nshow ExhaustUI.Table.2.IsBought\nclick BackButtonUI.OnClick\nwait 1\nshow CarUpgradeProgressBarsUI.UpgradableCarAcceleration");
			// Row 2 is "Exhaust 3" and costs 4000, taking the money from 50000 to 46000.
			Assert.Equal(new[] { "Exhaust 3", "46000", "True" }, shown.Skip(1).Take(3));
			Assert.True(float.Parse(shown[4]) > float.Parse(shown[0]));
			// The installed exhaust must appear as a child named exhaust_02(Clone) under the body
			// parent of the first CarInfo entry.
			Assert.Contains(CarExhaustModel.Instance.CarInfo[0].CarParentBody.transform.Cast<Transform>(), t => t.name == "exhaust_02(Clone)");
			Assert.True(PlayerAchievementsModel.Instance.IsAchievementAchieved("achv_garage_12"));
		}
	}

	[Fact]
	public void ALicencePlateCosts15000OnceAndIsKeptAfterARestart()
	{
		// Reads the text of the first number mesh on the first CarInfo entry.
		const string plate = "show ModelCarPaint.CarInfo.0.NumberMeshes.0.text";
		using (Session s = new Session())
		{
			// The plate costs 15000, taking the money from 50000 to 35000. A second OnBuyNumber
			// opens no confirm dialog and leaves 35000. The unpaid TEMP typed afterwards is
			// dropped on Back, leaving RACE1 on the plate.
			Assert.Equal(new[] { "True", "RACE1", "35000", "False", "35000", "RACE1" }, s.Lines(Ready + Upgrade + "select UpgradeSelectTableUI.Table 8\nshow NumberUI.IsVisible\ntype CarNumberInput RACE1\n" + plate +
				"\nclick NumberUI.OnBuyNumber\nclick ConfirmDialogUI.OnConfirmed\nshow SettingsUI.Money\nclick NumberUI.OnBuyNumber\nshow ConfirmDialogUI.IsVisible\nshow SettingsUI.Money\n" +
				"type CarNumberInput TEMP\nclick BackButtonUI.OnClick\nwait 1\n" + plate));
			s.Restart();
			// After Restart the plate is read straight from PlayerPrefs under the key CarNumber1.
			Assert.Equal("RACE1", PlayerPrefs.GetString("CarNumber1"));
		}
	}

	[Fact]
	public void TyresAreRefreshedForFreeUpToTheirMaximumWear()
	{
		// There are eleven OnChange clicks in all. The first must raise the wear by exactly one,
		// and after ten more the wear must equal the cap, so any start within eleven of the cap
		// passes. The money stays 50000, so no change is charged.
		string[] shown = Run(Ready + "show CarTiresUI.Wear\nclick CarTiresUI.OnChange\nshow CarTiresUI.Wear\n" + string.Concat(Enumerable.Repeat("click CarTiresUI.OnChange\n", 10)) + "show CarTiresUI.Wear\nshow SettingsUI.Money");
		Assert.Equal(int.Parse(shown[0]) + 1, int.Parse(shown[1]));
		// The cap is MaxWearUpgrade of the first entry from QueryTires(1, competition_front,
		// competition_rear), so the expected value follows the tyre data rather than a fixed
		// number.
		Assert.Equal(CarTiresGarageModel.Instance.QueryTires(1, CarDynamics.Tires.competition_front, CarDynamics.Tires.competition_rear)[0].MaxWearUpgrade.ToString(), shown[2]);
		Assert.Equal("50000", shown[3]);
	}

	[Fact]
	public void TheMagnetButtonTogglesTheMagnetForTheNextRun()
	{
		// Each tap flips the magnet, which starts on.
		Assert.Equal(new[] { "True", "False", "True" }, Run(Ready + "show ModelSettings.IsMagnet\ntap MagnetButton\nshow ModelSettings.IsMagnet\ntap MagnetButton\nshow ModelSettings.IsMagnet"));
	}

	[Fact]
	public void SettingsAreKeptInPlayerPrefsAcrossARestart()
	{
		using (Session s = new Session())
		{
			// The script goes through the pause, controls and assists pages. It sets volumes 0.3
			// and 0.2, language row 2, the speed button for miles, control row 2 and sensitivity
			// 8, turns the three toggles off and turns the race help page off.
			s.Run(Ready + "tap PauseButton\nset SettingsUI.MusicVolume 0.3\nset SettingsUI.SoundEffects 0.2\nselect SettingsUI.LanguageTable 2\ntap SpeedButton\n" +
				"click PauseUI.OnControls\nselect ControlSchemesUI.ControlsTable 2\nset ControlSchemesUI.SteeringSensitivity 8\nclick PauseUI.OnAssists\n" +
				"tap SteeringAssistButton\ntap TractionAssistButton\ntap ShareStatisticsButton\nclick HelpUI.OnRace\nclick PauseUI.OnBackButton");
			s.Restart();
			// Every value is read after Restart, so each must come from saved data. Language row 2
			// must come back as German and the speed units as Mph.
			Assert.Equal(new[] { "0.3", "0.2", "True", "True", "TiltAutoAccelerateBreak", "8", "False", "False", "False", "False", "True" }, s.Lines(
				"show ModelSettings.MusicVolume\nshow ModelSettings.SoundEffects\nshow SettingsUI.LanguageTable.2.IsActive\nshow ModelSettings.IsMilesPerHour\nshow ModelSettings.ControlScheme\n" +
				"show ModelSettings.SteeringSensitivity\nshow ModelSettings.SteeringAssist\nshow ModelSettings.TractionAssist\nshow ModelSettings.IsShareStatistics\nshow HelpUI.IsRace\nshow HelpUI.IsSettings"));
			Assert.Equal("German", Localization.instance.currentLanguage);
			Assert.Equal(SpeedUnits.Mph, UnitsConverter.instance.units);
		}
	}

	[Fact]
	public void TheStatisticsTableListsEveryStatisticWithItsUnit()
	{
		string[] shown = Run(Ready + "tap StatisticsButton\nshow StatisticsUI.IsVisible\nshow StatisticsUI.StatisticsTable.Count\nshow StatisticsUI.StatisticsTable.0.Type\nshow StatisticsUI.StatisticsTable.17.Description\nshow StatisticsUI.StatisticsTable.17.Value");
		// There are 18 rows. Row 0's unit is m, and the last row, 17, is the overall money, still
		// 50000.
		Assert.Equal(new[] { "True", "18", "m", "Overall amount of money", "50000" }, shown);
	}

	[Fact]
	public void AchievementsAreFilteredAndShowTheOnesEarnedInTheGarage()
	{
		// There are 66 achievements and none is earned at start. After the Engine stage purchase
		// the Mine filter shows 2. With the Common, Bonuses, Driving and OnTheWay filters off the
		// same two remain, achv_garage_5 and achv_garage_24, so neither belongs to those four
		// groups.
		Assert.Equal(new[] { "66", "0", "2", "True", "2", "achv_garage_5", "achv_garage_24" }, Run(Ready +
			"click AchievementsUI.Show\nshow AchievementsUI.AchievementsTable.Count\nset AchievementsUI.MineChecked True\nshow AchievementsUI.AchievementsTable.Count\nclick AchievementsUI.Hide\n" +
			Upgrade + "select UpgradeSelectTableUI.Table 0\nselect UpgradeUI.Table 0\nclick ConfirmDialogUI.OnConfirmed\nclick BackButtonUI.OnClick\n" +
			"click AchievementsUI.Show\nset AchievementsUI.MineChecked True\nshow AchievementsUI.AchievementsTable.Count\nshow AchievementsUI.AchievementsTable.0.IsAchieved\n" +
			"set AchievementsUI.CommonChecked False\nset AchievementsUI.BonusesChecked False\nset AchievementsUI.DrivingChecked False\nset AchievementsUI.OnTheWayChecked False\n" +
			"show AchievementsUI.AchievementsTable.Count\nshow AchievementsUI.AchievementsTable.0.Name\nshow AchievementsUI.AchievementsTable.1.Name"));
	}

	[Fact]
	public void TheLotteryDrawsAPrizeForATicketAndOpensTheShopWithoutOne()
	{
		using (Session s = new Session())
		{
			s.Run(Ready);
			PlayerSettingsModel settings = PlayerSettingsModel.Instance;
			// The ticket is set directly on the model after the garage is ready.
			settings.LotteryCount = 1;
			// Only the sum of money, magnets and recoveries is compared, so the test passes
			// whichever of the three the prize raises.
			int before = settings.Money + settings.MagnetCount + settings.RecoveryCount;
			// Opening the box spends the ticket at once, leaving a count of 0. The YOU WON dialog
			// is read after a 60-second wait.
			Assert.Equal(new[] { "True", "0", "True", "YOU WON" }, s.Lines("click LotteryUI.Show\nshow LotteryUI.IsLotteryAvailable\nclick LotteryUI.OpenBox\nshow ModelSettings.LotteryCount\nwait 60\nshow InfoDialogUI.IsVisible\nshow InfoDialogUI.Title"));
			Assert.True(settings.Money + settings.MagnetCount + settings.RecoveryCount > before);
			// With no ticket left, OpenBox closes the lottery and opens the shop instead.
			Assert.Equal(new[] { "False", "True" }, s.Lines("click InfoDialogUI.OnOk\nclick LotteryUI.OpenBox\nshow LotteryUI.IsVisible\nshow PurchaseUI.IsVisible"));
		}
	}

	[Fact]
	public void ALotteryDrawIsKeptWhenTheAppIsKilledRightAfterIt()
	{
		using (Session s = new Session())
		{
			// Restarting after the ticket is set means the draw runs on a start that loaded the
			// ticket from saved data.
			PlayerSettingsModel.Instance.LotteryCount = 1;
			s.Restart();
			s.Run("click LotteryUI.Show\nclick LotteryUI.OpenBox");
			System.Func<string> counts = () => PlayerSettingsModel.Instance.LotteryCount + " " + PlayerSettingsModel.Instance.MagnetCount + " " + PlayerSettingsModel.Instance.RecoveryCount;
			string drawn = counts();
			// The game starts again on the same data path right after the draw, with no frames run
			// in between. Equal counts show that the draw's result was already saved.
			Play.Game.Start(s.DataPath);
			Assert.Equal(drawn, counts());
		}
	}

	[Fact]
	public void AShopPurchaseEndsUnpaidAndGrantsNothing()
	{
		// Row 3 offers 200000 money. The payment dialog turns into a cancellation warning within
		// five frames, and the money stays 50000.
		Assert.Equal(new[] { "True", "200000", "PAYMENT PROCESSING", "Warning: purchase cancelled", "50000" }, Run(Ready +
			"click PurchaseUI.Show\nshow PurchaseUI.IsVisible\nshow PurchaseUI.Table.3.PurchaseMoney\nselect PurchaseUI.Table 3\nshow InfoDialogUI.Title\nframes 5\nshow InfoDialogUI.Title\nshow SettingsUI.Money"));
	}

	[Fact]
	public void TheFirstFacebookAndTwitterTapsPayOnceAndNoVideoIsAvailable()
	{
		using (Session s = new Session())
		{
			// The first Facebook tap pays 10000, taking the money from 50000 to 60000. A second
			// tap pays nothing and the gift is marked unavailable. The Twitter tap pays 10000
			// more, reaching 70000. The video button reports that no video is available and pays
			// nothing.
			Assert.Equal(new[] { "True", "60000", "YOU WON", "60000", "False", "70000", "NO VIDEO AVAILABLE", "70000" }, s.Lines(Ready +
				"click FreeUI.Show\nshow FreeUI.IsVisible\nclick SocialUI.OnFBPage\nshow SettingsUI.Money\nshow InfoDialogUI.Title\nclick SocialUI.OnFBPage\nshow SettingsUI.Money\nshow SocialUI.IsFBGiftAvailable\n" +
				"click SocialUI.OnTwitterPage\nshow SettingsUI.Money\nclick SocialUI.WatchVideo\nshow InfoDialogUI.Title\nshow SettingsUI.Money"));
			// Exactly three URL openings are expected by the end of the session.
			Assert.Equal(3, Host.OpenedURLs.Count);
		}
	}

	[Fact]
	public void TheLeaderboardIsEmptyWhenNotSignedIn()
	{
		Assert.Equal(new[] { "True", "False", "0", "False" }, Run(Ready + "click LeaderboardUI.Show\nshow LeaderboardUI.IsVisible\nshow LeaderboardUI.LoggedIn\nshow LeaderboardUI.LeaderboardTable.Count\nshow LeaderboardUI.SelfVisible"));
	}

	[Fact]
	public void AStoryRaceStartsFromTheQuestLevelWithTheStoryArgs()
	{
		// At a fresh start row 1 of the competition table is not active, so selecting it opens the
		// quests panel at level 1. Racing from there loads GameScene.
		Assert.Equal(new[] { "True", "False", "True", "level 1", "LN1_1", "GameScene" }, Run(Ready +
			"click DriveUI.Show\nclick CompetitionTableUI.Show\nshow CompetitionTableUI.IsVisible\nshow CompetitionTableUI.Table.1.IsActive\nselect CompetitionTableUI.Table 1\n" +
			"show QuestsUI.IsVisible\nshow QuestsUI.Level\nshow QuestsUI.Quest1Name\nclick QuestsUI.OnRace\nscene"));
		GameSceneArgs.Values args = GameSceneArgs.Instance.Get();
		Assert.Equal(GameSceneArgs.RaceModes.Story, args.RaceMode);
		// The story race for level 1 carries Id 0.
		Assert.Equal(0, args.Id);
		Assert.Equal("GameScene", LoadingController.targetScene);
	}

	[Fact]
	public void ACompetitionOfAPassedLevelShowsItsDetailAndStartsItsRace()
	{
		using (Session s = new Session())
		{
			// QuestLevel 3 is written straight to PlayerPrefs and Restart loads it, which makes
			// row 1 active.
			PlayerPrefs.SetInt("QuestLevel", 3);
			s.Restart();
			// Row 1 opens its detail panel: comp_1, level 1, a 1:00 time and a 2000 reward. Hide
			// returns to the table, and the race from row 2 loads GameScene.
			Assert.Equal(new[] { "True", "True", "comp_1", "level 1", "1:00", "2000", "False", "True", "GameScene" }, s.Lines(Ready +
				"click CompetitionTableUI.Show\nshow CompetitionTableUI.Table.1.IsActive\nselect CompetitionTableUI.Table 1\nshow CompetitionUI.IsVisible\nshow CompetitionUI.Title\n" +
				"show CompetitionUI.Level\nshow CompetitionUI.Time1P\nshow CompetitionUI.P1Reward\nclick CompetitionUI.Hide\nshow CompetitionUI.IsVisible\nshow CompetitionTableUI.IsVisible\n" +
				"select CompetitionTableUI.Table 2\nclick CompetitionUI.OnRace\nscene"));
			Assert.Equal(GameSceneArgs.RaceModes.Competition, GameSceneArgs.Instance.Get().RaceMode);
			// Row 2 starts the competition with Id 2.
			Assert.Equal(2, GameSceneArgs.Instance.Get().Id);
		}
	}

	[Fact]
	public void AFreeRideStartsByNightWithTodaysDailyEvent()
	{
		string[] shown = Run(Ready + "click FreeRunUI.Show\nshow FreeRunUI.IsVisible\nshow FreeRunUI.LabelDay1\nshow FreeRunUI.RewardDay4\nshow FreeRunUI.QuestFreeRideName\n" +
			"click FreeRunUI.OnRaceNight\nshow FreeRunUI.IsDay\nclick FreeRunUI.OnStart\nscene");
		// The night button turns IsDay off, and the free ride starts in GameScene.
		Assert.Equal(new[] { "True", "TODAY", "X5", "LN4_2", "False", "GameScene" }, shown);
		GameSceneArgs.Values args = GameSceneArgs.Instance.Get();
		Assert.Equal(GameSceneArgs.RaceModes.Freeride, args.RaceMode);
		Assert.True(args.IsNight);
		// A night Freeride with Id 3 and ObjectiveId 1 is expected for the event shown.
		Assert.Equal(3, args.Id);
		Assert.Equal(1, args.ObjectiveId);
	}

	[Fact]
	public void SharingAScreenshotRecordsTheGalleryRequest()
	{
		// The request list is static and outlives sessions, so it is emptied before the run.
		EtceteraAndroid.Requests.Clear();
		Assert.Equal(new[] { "True", "Info" }, Run(Ready + "click ScreenshotUI.Show\nshow ScreenshotUI.IsVisible\nclick ScreenshotUI.PostToGallery\nframes 3\nshow InfoDialogUI.Title"));
		// Only the start of the request text is checked.
		Assert.Contains(EtceteraAndroid.Requests, r => r.StartsWith("saveImageToGallery "));
	}

	[Fact]
	public void BackStepsOutOfEachLayerAndAndroidBackWithNothingOpenQuits()
	{
		using (Session s = new Session())
		{
			// From the category table, the first Escape closes that table while Back stays shown.
			// The second Escape hides Back and the car stat bar, and neither asks to quit.
			Assert.Equal(new[] { "True", "False", "True", "False", "False" }, s.Lines(Ready + Upgrade + "show BackButtonUI.IsVisible\nkey Escape\nwait 1\n" +
				"show UpgradeSelectTableUI.IsVisible\nshow BackButtonUI.IsVisible\nkey Escape\nshow BackButtonUI.IsVisible\nshow PlayerCarUI.IsCharBarVisible"));
			Assert.Equal(0, Host.QuitRequests);
			s.Run("key Escape");
			// Only the third Escape, with nothing left open, records a quit request.
			Assert.Equal(1, Host.QuitRequests);
		}
	}

	[Fact]
	public void AStageIsNotSoldWithoutTheMoneyNorFromALockedRow()
	{
		using (Session s = new Session())
		{
			s.Run(Ready + Upgrade + "select UpgradeSelectTableUI.Table 0");
			// Row 3 of the Engine stage table is locked, so selecting it opens no confirm dialog.
			Assert.Equal(new[] { "False" }, s.Lines("select UpgradeUI.Table 3\nshow ConfirmDialogUI.IsVisible"));
			// With only 100 money, row 0 is unaffordable: the not-enough-money panel opens,
			// nothing is charged and the bought stage count stays at 1.
			PlayerSettingsModel.Instance.Money = 100;
			Assert.Equal(new[] { "True", "False", "100", "False" }, s.Lines("select UpgradeUI.Table 0\nshow NotEnoughMoneyUI.IsVisible\nshow ConfirmDialogUI.IsVisible\nshow SettingsUI.Money\nshow UpgradeUI.Table.0.IsBought"));
			Assert.Equal(1, CarBuyedStagesModel.Instance.QueryStages(ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar).Engine);
		}
	}

	[Fact]
	public void StageTablesStopAtTheirCaps()
	{
		// The stage tables have these row counts: Engine 20, then 10, 5 and 10 for category rows 1
		// to 3.
		Assert.Equal(new[] { "20", "10", "5", "10" }, Run(Ready + Upgrade +
			"select UpgradeSelectTableUI.Table 0\nshow UpgradeUI.Table.Count\nselect UpgradeSelectTableUI.Table 1\nshow UpgradeUI.Table.Count\n" +
			"select UpgradeSelectTableUI.Table 2\nshow UpgradeUI.Table.Count\nselect UpgradeSelectTableUI.Table 3\nshow UpgradeUI.Table.Count"));
	}
}
