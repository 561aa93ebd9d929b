// GameScene, built in code as Unity loaded it: the shared pieces (Common), the models, the quest manager, the main camera,
// ViewModelGame with its root context, the "Player" object with the race's components and inspector values, the traffic
// pool, the HUD, the control schemes, the pause and recovery panels. Objects are made in the order their Awake and Start
// must run: database, quest manager and ViewModelGame first, GameMode before Player, InfiniteTerrain before PlayerLane
// and PlayerSpawner, the car-art models after the Player (they read the CarInfo its spawn sets). Prefabs: RacePrefabs.
using SimpleSQL;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the race scene in one pass. Each call makes its object at once, and objects reach
		/// each other only through fields and locals: screenshots goes to the share capture,
		/// camerasController to the HUD's camera button, and player to the HUD. A step moved above
		/// the one that makes what it reads is left holding a missing reference.
		/// </summary>
		static void BuildGame()
		{
			Common.Languages();
			Common.Units();
			Common.Performance();
			Common.Add<AccelerometerController>("AccelerometerController");
			// The database's own object is also the parent of the models added below (models), so
			// Common.Database must run before every Common.Model or Common.Add that takes db or
			// models.
			SimpleSQLManager db = Common.Database();
			Common.RegisterCarArt(db);
			RacePrefabs.Register(db);
			GameObject models = db.gameObject;
			Common.Model<PlayerAchievementsModel>(db, "PlayerAchievement");
			Common.Model<PlayerStatisticsGameModel>(db, "PlayerStatistics");
			Common.Model<PlayerCarGameModel>(db, "PlayerCar");
			Common.Model<CarTiresGameModel>(db, "CarTires");
			Common.Model<CompetitionModel>(db, "Competition");
			Common.Model<CarUpgradeParamsModel>(db, "CarUpgradeParams");
			Common.Model<CarInstalledUpgradesModel>(db, "CarInstalledUpgrades");
			Common.Model<CarVisualUpgradeParamsModel>(db, "CarVisualUpgradeParams");
			Common.Model<CarPaintModel>(db, "CarPaint");
			Common.Add<QuestsModel>("QuestsModel", models);
			Common.Add<PlayerEventsModel>("PlayerEventsModel", models);
			ScreenshotModel screenshots = Common.Add<ScreenshotModel>("ScreenshotModel", models);
			Common.Add<SocialModel>("SocialModel", models);
			Common.Add<CarHoodModel>("CarHoodModel", models);
			// Added only while PlayerLeaderboardModel.Instance is still null, so an existing
			// leaderboard is not duplicated; unlike the other models it gets no parent.
			if (PlayerLeaderboardModel.Instance == null) Common.Add<PlayerLeaderboardModel>("PlayerLeaderboardModel");
			GameObject billing = Common.Obj("Billing", models);
			billing.AddComponent<GoogleIABAdapter>();
			billing.AddComponent<GoogleIABEventListener>();

			// QuestManager goes on the object Common.Quests returns, and that object, not the
			// component, is what Race hands to GameMode.questManager.
			GameObject questManager = Common.Quests("QuestManager", null).gameObject;
			questManager.AddComponent<QuestManager>();

			GameObject camera = Common.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<CarCameras>();
			// Kept so that the HUD's camera button (UIChangeCamPosition.camController) drives this
			// same controller.
			CarCamerasController camerasController = camera.AddComponent<CarCamerasController>();
			// CameraInterface.flash points at the BalanceEffect on the same camera object.
			camera.AddComponent<CameraInterface>().flash = camera.AddComponent<BalanceEffect>();

			ViewModelGame viewModel = Common.Add<ViewModelGame>("ViewModel");
			GameObject ui = Common.Obj("UI Root");
			// The view model's View is the NguiRootContext on UI Root, the object every HUD
			// element below is parented to.
			viewModel.View = ui.AddComponent<NguiRootContext>();
			Common.Settings(models, viewModel);

			// Race must add ControlController and GameManager to the Player, because Hud reads
			// both from player's object.
			Player player = Race(questManager, viewModel);
			Common.Model<CarExhaustModel>(db, "CarExhaust");
			Common.Model<CarWheelsModel>(db, "CarWheels");
			GameObject pool = Common.Obj("Traffic Pool");
			// The filler goes on the pool object first so that GameObjectPool.filler can point at
			// it; its items come from RacePrefabs.TrafficPool.
			MultiGameObjectsPoolFiller filler = pool.AddComponent<MultiGameObjectsPoolFiller>();
			filler.items = RacePrefabs.TrafficPool();
			GameObjectPool traffic = pool.AddComponent<GameObjectPool>();
			traffic.filler = filler;
			traffic.namePrefix = "Traffic";
			pool.AddComponent<TrafficEffectsController>();
			Hud(ui, player, viewModel, camerasController);

			// The share screen's capture (as in the garage): the screenshot master, its panel, the backdrop and the preview.
			GameObject shot = Common.Obj("Screenshot", ui);
			// The chained assignment gives ScreenshotMaster and ScreenshotMasterShare the same
			// component.
			screenshots.ScreenshotMaster = screenshots.ScreenshotMasterShare = shot.AddComponent<ScreenshotMaster>();
			screenshots.ScreenshotPanel = shot.AddComponent<UIPanel>();
			// Texture and Preview are two separate UITexture children of the Screenshot object,
			// which itself carries the UIPanel.
			screenshots.ScreenshotTexture = Common.Add<UITexture>("Texture", shot);
			screenshots.ScreenshotPreviewTexture = Common.Add<UITexture>("Preview", shot);
			Common.Add<UIScreenshotButtonController>("ScreenshotButton", ui).ViewModel = viewModel;
		}

		/// <summary>The "Player" object: every component Player.Awake caches, with its inspector values, in wake order.</summary>
		static Player Race(GameObject questManager, ViewModelGame viewModel)
		{
			// Terrain is a root object of its own, not a child of Player, and it becomes
			// InfiniteTerrain.terrainParent below.
			GameObject road = Common.Obj("Terrain");
			GameObject go = Common.Obj("Player");
			go.AddComponent<GameMode>().questManager = questManager;
			Player player = go.AddComponent<Player>();
			InfiniteTerrain terrain = go.AddComponent<InfiniteTerrain>();
			terrain.tracksFolderName = RacePrefabs.SegmentsFolder;
			// The initial point sits RacePrefabs.Length behind the origin on z; with a Length of
			// 100 it would be at (0, 0, -100).
			terrain.initialPoint = Common.Obj("InitialPoint", null, new Vector3(0f, 0f, -RacePrefabs.Length));
			// A single starting segment, index 0.
			terrain.startingSegments = new[] { 0 };
			terrain.terrainParent = road.transform;
			go.AddComponent<PlayerLane>();
			TrackMode mode = go.AddComponent<TrackMode>();
			// Index 0 is Day and index 1 is Night; TrackModeOf gives each its own lightmap,
			// light-probe and segment folders, and each passes its own fog colour.
			mode.modes = new[] { TrackModeOf("Day", RacePrefabs.DayFolder, new Color(0.7f, 0.8f, 0.9f)), TrackModeOf("Night", RacePrefabs.NightFolder, new Color(0.05f, 0.05f, 0.1f)) };
			mode.horizont = Common.Obj("Horizont").transform;
			go.AddComponent<LightProbesController>();
			go.AddComponent<PlayerEffectController>();
			Cash cash = go.AddComponent<Cash>();
			// Four pairs, with x rising 1, 2, 3, 4 and y rising 100, 150, 200, 10000, handed to
			// Cash as they are.
			cash.speedMultipliers = new[] { new Vector2(1f, 100f), new Vector2(2f, 150f), new Vector2(3f, 200f), new Vector2(4f, 10000f) };
			cash.ViewModel = viewModel;
			DamageCounter damage = go.AddComponent<DamageCounter>();
			// DamageGlass is a child of Player with a MeshRenderer of its own.
			damage.DamageGlass = Common.Obj("DamageGlass", go);
			damage.DamageGlass.AddComponent<MeshRenderer>();
			// A layer mask with one bit per layer index: if Traffic were 8 and Runner 9, this
			// would be 256 | 512 = 768.
			go.AddComponent<NearMiss>().nearLayer = (1 << RacePrefabs.Traffic) | (1 << RacePrefabs.Runner);
			go.AddComponent<Countdown>();
			go.AddComponent<CarLightsController>();
			go.AddComponent<PlayerSpawner>();
			go.AddComponent<JumpWatcher>();
			go.AddComponent<ControlController>();
			// StatisticsController hears a death (and so counts the crash) before GameManager ends the run on it.
			go.AddComponent<StatisticsController>().ViewModel = viewModel;
			go.AddComponent<GameManager>();
			Busted busted = go.AddComponent<Busted>();
			// PoliceLights is created hidden, under Player.
			busted.PoliceLights = Common.Hidden("PoliceLights", go);
			// Added and switched off at once; while enabled stays false, Unity calls none of its
			// Update methods.
			go.AddComponent<FuelController>().enabled = false;
			go.AddComponent<Defines>();
			go.AddComponent<Death>();
			go.AddComponent<BringBackCar>();
			go.AddComponent<CarInterface>();
			go.AddComponent<Backpack>();
			go.AddComponent<FlightController>();
			// Player.startGame is filled in here with the StartGame on the same object.
			player.startGame = go.AddComponent<StartGame>();
			go.AddComponent<TrafficSpawner>();
			go.AddComponent<TopController>();
			return player;
		}

		/// <summary>
		/// Builds one track mode from its name: "Day" gives lightmaps from "Lightmaps/Day" and
		/// light probes from "LightProbes/Day". The segments folder is used as given, and both
		/// modes share the RacePrefabs horizon and a fog density of 0.002.
		/// </summary>
		static TrackModeDesc TrackModeOf(string name, string segments, Color fog)
		{
			return new TrackModeDesc { lmpath = "Lightmaps/" + name, lppath = "LightProbes/" + name, tspath = segments, horizont = RacePrefabs.Horizon, fogColor = fog, fogDensity = 0.002f };
		}

		/// <summary>The HUD, the control schemes, the pause and recovery panels. Objects are named for Play's tap/press/show.</summary>
		static void Hud(GameObject ui, Player player, ViewModelGame viewModel, CarCamerasController camerasController)
		{
			Label("Points", ui).gameObject.AddComponent<UIPoints>();
			// Made before the speed and distance views, because both keep a reference to this one
			// button.
			UISpeedButton speedButton = Toggle<UISpeedButton>("SpeedButton", ui);
			UISpeedView speed = Label("Speed", ui).gameObject.AddComponent<UISpeedView>();
			speed.SpeedUnitsLabel = Label("SpeedUnits", ui);
			speed.speedButton = speedButton;
			UIDistanceView distance = Label("Distance", ui).gameObject.AddComponent<UIDistanceView>();
			distance.DistanceUnitsLabel = Label("DistanceUnits", ui);
			distance.speedButton = speedButton;
			UIGearboxView gearbox = Common.Add<UIGearboxView>("Gearbox", ui);
			gearbox.GearboxModeLabel = Label("Gear", gearbox.gameObject);
			gearbox.ReverseSpeedIndicator = Common.Obj("ReverseIndicator", gearbox.gameObject);
			Common.Add<ArrowController>("SpeedArrow", ui).gameObject.AddComponent<SpeedArrowController>();
			// The HP and police bars follow one pattern: a UIPanel on the bar's own object and the
			// UISlider on a child.
			HPBarController hp = Common.Add<HPBarController>("HPBar", ui);
			hp.panel = hp.gameObject.AddComponent<UIPanel>();
			hp.slider = Common.Add<UISlider>("HP", hp.gameObject);
			PoliceBarController police = Common.Add<PoliceBarController>("PoliceBar", ui);
			police.panel = police.gameObject.AddComponent<UIPanel>();
			police.slider = Common.Add<UISlider>("Police", police.gameObject);

			UICountdownView countdown = Common.Add<UICountdownView>("Countdown", ui);
			// Order matters: index 0 is Count3, then Count2, Count1 and Go, all created hidden.
			countdown.CounterSprites = new[] { Common.Hidden("Count3", countdown.gameObject), Common.Hidden("Count2", countdown.gameObject), Common.Hidden("Count1", countdown.gameObject), Common.Hidden("Go", countdown.gameObject) };
			UIBustedView bustedView = Common.Add<UIBustedView>("BustedView", ui);
			bustedView.BustedProgressPanel = Common.Hidden("BustedPanel", bustedView.gameObject);
			// Seven hidden stages, Busted0 to Busted6, under the hidden BustedPanel; the array
			// size and the loop bound must stay equal.
			bustedView.BustedSpriteStages = new GameObject[7];
			for (int i = 0; i < 7; i++) bustedView.BustedSpriteStages[i] = Common.Hidden("Busted" + i, bustedView.BustedProgressPanel);
			UIWrongWayView wrongWay = Common.Add<UIWrongWayView>("WrongWayView", ui);
			wrongWay.WrongWayPanel = Common.Hidden("WrongWay", wrongWay.gameObject);
			wrongWay.TimeTillRespawn = Label("TimeTillRespawn", wrongWay.WrongWayPanel);
			// Multiplier names the view name+"View" and its label name, for example
			// NearMissMultiplierView with a NearMissMultiplier label.
			Multiplier<UINearMissMultiplierView>("NearMissMultiplier", ui);
			Multiplier<UIReverseMultiplierView>("ReverseMultiplier", ui);
			Multiplier<UISpeedMultiplierView>("SpeedMultiplier", ui);
			// Built by hand because its names leave the Multiplier pattern: JumpView with a
			// JumpLength label.
			UIJumpMultiplierView jump = Common.Add<UIJumpMultiplierView>("JumpView", ui);
			jump.TranslateToPoint = Slide(jump.gameObject);
			jump.smallMultiplierLabel = Label("JumpLength", jump.gameObject);
			UIAchievementView achievement = Common.Add<UIAchievementView>("AchievementView", ui);
			achievement.TranslateToPoint = Slide(achievement.gameObject);
			achievement.Name = Label("AchievementName", achievement.gameObject);
			achievement.Description = Label("AchievementDescription", achievement.gameObject);
			achievement.Icon = Common.Add<UISprite>("AchievementIcon", achievement.gameObject);

			// Made before the item panels, which keep it in uiBringBack.
			UIBringBack bringBack = Common.Add<UIBringBack>("RespawnButton", ui);
			UIBackpackItemCollectHandler items = Common.Add<UIBackpackItemCollectHandler>("ItemPanels", ui);
			// The positions in this list are relied on below. EffectPanels[0] must be the Cash
			// panel and EffectPanels[10] the Respawn panel for the two labels, so reordering or
			// inserting names moves those labels onto other panels.
			string[] itemPanels = { "Cash", "Fuel", "Repair", "Magnate", "Invincibility", "Oil", "Flash", "Turbo", "Anchor", "Truck", "Respawn" };
			items.EffectPanels = new UIPanel[itemPanels.Length];
			for (int i = 0; i < itemPanels.Length; i++)
			{
				items.EffectPanels[i] = Common.Add<UIPanel>(itemPanels[i] + "Panel", items.gameObject);
				// Every panel starts at the handler's InitialPanelAlpha, whatever that field holds
				// just after the handler was added.
				items.EffectPanels[i].alpha = items.InitialPanelAlpha;
			}
			items.CashLable = Label("CashCollected", items.EffectPanels[0].gameObject);
			items.RespawnWithdrawLabel = Label("RespawnWithdraw", items.EffectPanels[10].gameObject);
			items.uiBringBack = bringBack;
			EffectCollectHandler effects = Common.Add<EffectCollectHandler>("EffectPanels", ui);
			// Six timed effects, each a Flicker named name+"Effect" that blinks its own Icon
			// child. EffectPanels holds the Flicker objects in this order, which differs from the
			// item list above.
			string[] effectPanels = { "Turbo", "Anchor", "Oil", "Invincibility", "Flash", "Magnate" };
			effects.EffectPanels = new GameObject[effectPanels.Length];
			for (int i = 0; i < effectPanels.Length; i++)
			{
				Flicker flicker = Common.Add<Flicker>(effectPanels[i] + "Effect", effects.gameObject);
				flicker.BlinkingObjects = new[] { Common.Obj("Icon", flicker.gameObject) };
				effects.EffectPanels[i] = flicker.gameObject;
			}
			Common.Add<UICarHeadlightsSwitch>("HeadlightsButton", ui);
			Common.Add<UIChangeCamPosition>("CameraButton", ui).camController = camerasController;
			UICarNumberController number = Common.Add<UICarNumberController>("CarNumber", ui);
			number.CarNumberLabel = Label("CarNumberLabel", number.gameObject);
			UICompetitionInfoPanelController competition = Common.Add<UICompetitionInfoPanelController>("CompetitionInfo", ui);
			// The title and description labels live inside CompetitionPanel, which is created
			// hidden.
			competition.VisiblePanel = Common.Hidden("CompetitionPanel", competition.gameObject);
			competition.TitleLable = Label("CompetitionTitle", competition.VisiblePanel);
			competition.ShortDescriptionLabel = Label("CompetitionDescription", competition.VisiblePanel);
			CompetitionHud(ui);

			// The ControlController is taken from the Player object that Race built; Controls
			// fills its controllers array.
			Controls(ui, player.GetComponent<ControlController>());

			// Pause: the button, the menu that fades in, the resume button, the assist toggles; quit, restart and the
			// sections are PauseUI's commands.
			UIAnimatePauseMenu pauseMenu = Common.Add<UIAnimatePauseMenu>("PauseMenu", ui);
			// The pause menu has one panel, PauseButtons, and the resume button and both assist
			// toggles are placed inside it.
			pauseMenu.panels = new[] { Common.Add<UIPanel>("PauseButtons", pauseMenu.gameObject) };
			UIButtonPauseController pause = Common.Add<UIButtonPauseController>("PauseButton", ui);
			pause.ViewModel = viewModel;
			pause.AnimatePauseMenu = pauseMenu;
			PauseBackground background = Common.Add<PauseBackground>("PauseBackground", ui);
			background.gameObject.AddComponent<UIPanel>();
			background.bgTexture = Common.Add<UITexture>("Backdrop", background.gameObject);
			// One backdrop UITexture is shared: PauseBackground.bgTexture and the pause button's
			// ScreenshotTexture are the same object.
			pause.ScreenshotTexture = background.bgTexture;
			Common.Add<UIResumeGame>("ResumeButton", pauseMenu.panels[0].gameObject).ViewModel = viewModel;
			Toggle<UISteeringAssitToggleController>("SteeringAssistButton", pauseMenu.panels[0].gameObject).ViewModel = viewModel;
			Toggle<UITractionAssitToggleController>("TractionAssistButton", pauseMenu.panels[0].gameObject).ViewModel = viewModel;
			// UIFix gets the same PauseButtons object that is the menu's panel.
			Common.Add<UIFix>("PauseFix", ui).Panels = new[] { pauseMenu.panels[0].gameObject };
			UIAndroidBackButtonController back = Common.Add<UIAndroidBackButtonController>("AndroidBack", ui);
			// BackButtons is an empty array rather than null, so a loop over it sees no buttons.
			back.BackButtons = new GameObject[0];
			back.QuitState = UIAndroidBackButtonController.QuitStates.PauseMenu;
			back.PauseButton = pause.gameObject;

			// Recovery: the panel the revive offer shows, its countdown slider and buttons, and the in-app controller
			// that sells recoveries when none is left.
			UIRecoveryController recovery = Common.Add<UIRecoveryController>("Recovery", ui);
			recovery.ViewModel = viewModel;
			// Both panels are made with Common.Obj, not with Common.Hidden like the HUD's panels.
			recovery.RecoveryPanel = Common.Obj("RecoveryPanel", recovery.gameObject);
			recovery.QuitButtonPanel = Common.Obj("RecoveryQuitPanel", recovery.gameObject);
			recovery.RecoveryButton = Common.Add<UIOnClick>("RecoveryButton", recovery.RecoveryPanel);
			recovery.RecoveryFreeButton = Common.Add<UIOnClick>("RecoveryFreeButton", recovery.RecoveryPanel);
			// RecoveryFreeButtonObject is simply the free button's own GameObject.
			recovery.RecoveryFreeButtonObject = recovery.RecoveryFreeButton.gameObject;
			recovery.QuitButton = Common.Add<UIOnClick>("RecoveryQuitButton", recovery.QuitButtonPanel);
			recovery.RecoveryCounterLabel = Label("RecoveryCount", recovery.RecoveryPanel);
			recovery.CountdownSlider = Common.Add<UISlider>("RecoveryCountdown", recovery.RecoveryPanel);
			recovery.CountdownSlider.sliderValue = 0.99f;
			InAppControllerGame inApp = Common.Add<InAppControllerGame>("InApp", ui);
			inApp.ViewModel = viewModel;
			inApp.RecoveryController = recovery;
			// The recovery controller and the in-app controller point at each other, so both links
			// are set only after both exist.
			recovery.InAppController = inApp;
			// Replaces GameManager.subscribers with these two, recovery first and then the pause
			// menu. Both are built above, and the Player's GameManager must already exist.
			player.GetComponent<GameManager>().subscribers = new IPauseSubscriber[] { recovery, pauseMenu };
		}

		/// <summary>One object per control scheme the settings offer, inactive until ControlController.Switch picks it, each
		/// with its UIButtonPressed buttons on a UIPanel: tilt with throttle/brake buttons either side, tilt with auto
		/// throttle, the steering wheel either side, and arrows with auto throttle.</summary>
		static void Controls(GameObject ui, ControlController controller)
		{
			// Six schemes; only the two auto-accelerate ones pass throttle false, so only they get
			// no throttle button.
			controller.controllers = new[]
			{
				Scheme<ControlDefault>(ui, PlayerSettingsModel.Controls.TiltThrottleLBreakR, true),
				Scheme<ControlDefault>(ui, PlayerSettingsModel.Controls.TiltThrottleRBreakL, true),
				Scheme<ControlDefault>(ui, PlayerSettingsModel.Controls.TiltAutoAccelerateBreak, false),
				Scheme<ControlWheel>(ui, PlayerSettingsModel.Controls.SteeringWheelLThrottleBreakR, true),
				Scheme<ControlWheel>(ui, PlayerSettingsModel.Controls.SteeringWheelRThrottleBreakL, true),
				Scheme<ControlArrows>(ui, PlayerSettingsModel.Controls.AutoAccelerateLRArrowsBreak, false)
			};
		}

		/// <summary>
		/// Names the object after the enum value (for example TiltAutoAccelerateBreak) and always
		/// adds a UIPanel and a brake button. It then adds wheel or arrow buttons according to the
		/// control's actual type. The object is deactivated only after all its children exist, and
		/// the returned ControlDesc pairs the enum value with the control.
		/// </summary>
		static ControlDesc Scheme<T>(GameObject ui, PlayerSettingsModel.Controls type, bool throttle) where T : ControlDefault
		{
			T control = Common.Add<T>(type.ToString(), ui);
			control.gameObject.AddComponent<UIPanel>();
			if (throttle) control.throttleButton = Common.Add<UIButtonPressed>("ThrottleButton", control.gameObject);
			control.brakeButton = Common.Add<UIButtonPressed>("BrakeButton", control.gameObject);
			ControlWheel wheel = control as ControlWheel;
			if (wheel != null)
			{
				wheel.wheel = Common.Add<UIButtonPressed>("Wheel", control.gameObject);
				Common.Add<UISprite>("WheelSprite", wheel.wheel.gameObject);
			}
			ControlArrows arrows = control as ControlArrows;
			if (arrows != null)
			{
				arrows.leftArrow = Common.Add<UIButtonPressed>("LeftArrow", control.gameObject);
				arrows.rightArrow = Common.Add<UIButtonPressed>("RightArrow", control.gameObject);
			}
			control.gameObject.SetActive(false);
			return new ControlDesc { type = type, ctrl = control };
		}

		/// <summary>The slide-in of a multiplier/jump/achievement view: a TranslateToPoint, off until the view turns it on.</summary>
		static TranslateToPoint Slide(GameObject view)
		{
			// The target is an EndPoint child that Common.Obj makes at (0, -50, 0).
			TranslateToPoint slide = view.AddComponent<TranslateToPoint>();
			slide.EndPoint = Common.Obj("EndPoint", view, new Vector3(0f, -50f, 0f)).transform;
			slide.enabled = false;
			return slide;
		}

		/// <summary>A multiplier view with its slide and its label (named after the view: the value it shows).</summary>
		static void Multiplier<T>(string name, GameObject ui) where T : UIMultiplierViewBase
		{
			T view = Common.Add<T>(name + "View", ui);
			view.TranslateToPoint = Slide(view.gameObject);
			view.smallMultiplierLabel = Label(name, view.gameObject);
		}
	}
}
