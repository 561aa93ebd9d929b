// GarageScene, built in code as Unity loaded it: the shared pieces (Common), the garage floor (camera with its pivots,
// one pedestal and car slot per car), the NGUI root with the bound panels and the buttons whose OnClick handlers the
// jobs use, ViewModelGarage and the models. Objects are made in the order their Awake and Start must run.
using SimpleSQL;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		static void BuildGarage()
		{
			Common.Languages();
			Common.Units();
			Common.Performance();
			SimpleSQLManager db = Common.Database();
			Common.RegisterCarArt(db);

			// Floor: pivot 0 is the overview, pivot i looks at car i; the shown car is parked at CarParkPoint.
			GameObject floor = Common.Obj("Garage");
			CarMetaInfo[] cars = Common.Cars(db, floor);
			GameObject park = Common.Obj("CarParkPoint", floor);
			GameObject[] pivots = new GameObject[cars.Length + 1];
			pivots[0] = Common.Obj("Pivot0", floor, new Vector3(0f, 6f, -14f));
			for (int id = 1; id <= cars.Length; id++) pivots[id] = Common.Obj("Pivot" + id, floor, new Vector3(id, 1.5f, -6f));

			GameObject camera = Common.Obj("Camera3d", null, pivots[0].transform.position);
			camera.tag = "Garage_Camera3d";
			camera.AddComponent<Camera>();
			CameraToPosition toPosition = camera.AddComponent<CameraToPosition>();
			GarageCameraController cameraController = camera.AddComponent<GarageCameraController>();
			toPosition.NewPivot = pivots[0];
			toPosition.IgnorePivots = new GameObject[] { pivots[0] };
			toPosition.camController = cameraController;
			cameraController.Pivots = pivots;
			cameraController.CarParkPoint = park.transform;
			for (int id = 1; id <= cars.Length; id++) Pedestal(id, floor, toPosition);

			// The view model and the settings model start before the UI: the first start sets the defaults the buttons read.
			ViewModelGarage viewModel = Common.Add<ViewModelGarage>("ViewModel");
			Common.Settings(db.gameObject, viewModel);

			// UI: the root context, the bound panels and the buttons.
			GameObject ui = Common.Obj("UI Root");
			NguiRootContext rootContext = ui.AddComponent<NguiRootContext>();
			Fade<CarSelectFadeController>("CarsTable", ui, "PlayerCarUI.IsCarsTableVisible");
			Fade<UpgradeTableFadeController>("UpgradeSelectTable", ui, "UpgradeSelectTableUI.IsVisible");
			Common.Add<SpringToNextTableItem>("UpgradeTable", ui);
			GameObject actionButtons = Bound<NguiVisibilityBinding>("ActionButtons", ui, "ActionButtonsUI.IsVisible").gameObject;
			GameObject upgrade = Bound<NguiCommandBinding>("UpgradeButton", actionButtons, "ActionButtonsUI.OnSwitchToUpgrade").gameObject;
			upgrade.AddComponent<NguiCommandBinding>().Path = "PlayerCarUI.HideCarsTable";

			GameObject back = Bound<NguiCommandBinding>("BackButton", ui, "BackButtonUI.OnClick").gameObject;
			back.AddComponent<NguiVisibilityBinding>().Path = "BackButtonUI.IsVisible";
			back.AddComponent<ActivateColliderOnEnable>().collider = back.AddComponent<BoxCollider>();
			UIAndroidBackButtonController androidBack = Common.Add<UIAndroidBackButtonController>("AndroidBack", ui);
			androidBack.BackButtons = new GameObject[] { back };
			androidBack.QuitState = UIAndroidBackButtonController.QuitStates.ApplicationQuit;

			UICarNameController carName = Common.Add<UICarNameController>("CarName", ui);
			carName.CarNameLabel = Label("Name", carName.gameObject);
			carName.CarTypeLabel = Label("Type", carName.gameObject);
			UICarNumberController carNumber = Common.Add<UICarNumberController>("CarNumber", ui);
			carNumber.CarNumberLabel = Label("Label", carNumber.gameObject);
			carNumber.CarNumberInput = Common.Add<UIInput>("CarNumberInput", carNumber.gameObject);
			carNumber.CarNumberInput.label = Label("Label", carNumber.CarNumberInput.gameObject);
			carNumber.CarNumberInput.eventReceiver = carNumber.gameObject;
			Common.Add<UIPurchaseController>("Purchase", ui).PurchaseScrollBar = Common.Add<UIScrollBar>("ScrollBar", ui);
			UILotteryController lottery = Common.Add<UILotteryController>("Lottery", ui);
			lottery.LotteryScrollBar = Common.Add<UIScrollBar>("ScrollBar", lottery.gameObject);
			lottery.LotteryTicketsCount = Label("Tickets", lottery.gameObject);

			// The screenshot backdrop of the shop and statistics.
			GameObject shot = Common.Obj("Screenshot", ui);
			ScreenshotMaster master = shot.AddComponent<ScreenshotMaster>();
			UIPanel shotPanel = shot.AddComponent<UIPanel>();
			UITexture shotTexture = Common.Add<UITexture>("Texture", shot);
			UIStatisticButtonController statistics = Common.Add<UIStatisticButtonController>("StatisticsButton", ui);
			statistics.ScreenshootMaster = master;
			statistics.ScreenshotPanel = shotPanel;
			statistics.ScreenshotTexture = shotTexture;
			Common.Add<UIButtonPauseController>("PauseButton", ui).ScreenshotTexture = shotTexture;
			Toggle<UIMagnetButtonToggleController>("MagnetButton", ui).MagnetsLeftLabel = Label("MagnetsLeft", ui);
			Toggle<UISpeedButton>("SpeedButton", ui);
			Toggle<UISteeringAssitToggleController>("SteeringAssistButton", ui);
			Toggle<UITractionAssitToggleController>("TractionAssistButton", ui);
			Toggle<UIShareStatisticsToggleController>("ShareStatisticsButton", ui);

			viewModel.View = rootContext;
			statistics.ViewModel = viewModel;

			// Models (after the view model: CarWheelsModel wakes into its RootGarage).
			Common.Model<PlayerStatisticsModel>(db, "PlayerStatistics");
			Common.Model<PlayerAchievementsModel>(db, "PlayerAchievement");
			Common.Model<PlayerCarModel>(db, "PlayerCar").ViewModel = viewModel;
			Common.Model<CarBuyedStagesModel>(db, "CarBuyedStages");
			Common.Model<StagePriceModel>(db, "StagePrice");
			Common.Model<CarUpgradeProgressBarsModel>(db, "CarUpgradeProgressBars");
			Common.Model<CarInstalledUpgradesModel>(db, "CarInstalledUpgrades");
			Common.Model<CarTiresGarageModel>(db, "CarTires");
			Common.Model<CarVisualUpgradeParamsModel>(db, "CarVisualUpgradeParams").CarInfo = cars;
			Common.Model<CompetitionModel>(db, "Competition");
			Common.Model<CarExhaustModel>(db, "CarExhaust");
			Common.Model<CarWheelsModel>(db, "CarWheels");
			Common.Model<CarPaintModel>(db, "CarPaint").CarInfo = cars;
			Common.Model<CarTintModel>(db, "CarTint").CarInfo = cars;
			ScreenshotModel screenshots = Common.Add<ScreenshotModel>("ScreenshotModel", db.gameObject);
			screenshots.ScreenshotMaster = screenshots.ScreenshotMasterShare = master;
			screenshots.ScreenshotPanel = shotPanel;
			screenshots.ScreenshotTexture = shotTexture;
			screenshots.ScreenshotPreviewTexture = Common.Add<UITexture>("Preview", shot);
			Common.Add<SocialModel>("SocialModel", db.gameObject);
			Common.Add<CarHoodModel>("CarHoodModel", db.gameObject);
			Common.Add<QuestsModel>("QuestsModel", db.gameObject);
			Common.Add<PlayerEventsModel>("PlayerEventsModel", db.gameObject);
			Common.Add<LotteryModel>("LotteryModel", db.gameObject);
			Common.Add<SwitchCameraSurvayModeModel>("SwitchCameraSurvayModeModel", db.gameObject).camToPos = toPosition;
			if (PlayerLeaderboardModel.Instance == null) Common.Add<PlayerLeaderboardModel>("PlayerLeaderboardModel");
			Common.Quests("QuestData", db.gameObject);
			Common.Add<GoogleIABEventListenerGarage>("GoogleIABEventListenerGarage", db.gameObject);
		}

		/// <summary>A pedestal ("Pedestal" + car id: the last digit names the car) with the close-up points the camera
		/// flies to in the paint/tint/wheel/exhaust/plate modes.</summary>
		static void Pedestal(int id, GameObject floor, CameraToPosition toPosition)
		{
			GameObject pedestal = Common.Obj("Pedestal" + id, floor, new Vector3(id, 0f, 0f));
			FlyToPedestalPoint fly = pedestal.AddComponent<FlyToPedestalPoint>();
			fly.PaintPoint = Common.Obj("PaintPoint", pedestal, new Vector3(-3f, 1.5f, 0f)).transform;
			fly.TintPoint = Common.Obj("TintPoint", pedestal, new Vector3(-2f, 1.5f, 2f)).transform;
			fly.WheelPoint = Common.Obj("WheelPoint", pedestal, new Vector3(-2.5f, 0.5f, 1f)).transform;
			fly.ExhaustPoint = Common.Obj("ExhaustPoint", pedestal, new Vector3(0f, 0.8f, -4f)).transform;
			fly.NumberPoint = Common.Obj("NumberPoint", pedestal, new Vector3(0f, 1f, -3.5f)).transform;
			fly.StartPoint = Common.Obj("StartPoint", pedestal, new Vector3(0f, 1.5f, -6f)).transform;
			fly.CamToPos = toPosition;
			fly.Camera3d = toPosition.transform;
		}

		/// <summary>A binding on a new object under parent.</summary>
		static T Bound<T>(string name, GameObject parent, string path) where T : NguiBinding
		{
			T binding = Common.Add<T>(name, parent);
			binding.Path = path;
			return binding;
		}

		/// <summary>A panel that fades with the bool at path, with the controller that listens to its fade.</summary>
		static void Fade<T>(string name, GameObject parent, string path) where T : MonoBehaviour
		{
			Bound<NguiFadeVisibilityBinding>(name, parent, path).gameObject.AddComponent<T>();
		}

		/// <summary>A toggle button (UIToggleButton with its on/off sprites) with the controller that reads it on click.</summary>
		static T Toggle<T>(string name, GameObject parent) where T : MonoBehaviour
		{
			UIToggleButton toggle = Common.Add<UIToggleButton>(name, parent);
			toggle.OnPanel = Common.Obj("On", toggle.gameObject);
			toggle.OffPanel = Common.Obj("Off", toggle.gameObject);
			return toggle.gameObject.AddComponent<T>();
		}
	}
}
