/*
 * Builds the root data context that the garage's NGUI view binds to: it gathers the shared
 * singleton models into properties and creates one child context per garage screen, dialog or
 * widget. ViewModelGarage constructs it once in Awake and hands it to the view, so every binding
 * path in the garage starts here. Most child contexts receive this root, which lets them reach the
 * models and their sibling contexts through it. The constructor fills all models before it creates
 * any context, so a context that reads a model from the root while it is being constructed finds
 * that model already set.
 */
using UnityEngine;
using EndlessRace.Common;
using EndlessRace.Contexts;

namespace EndlessRace.Garage.GUI {
    /// <summary>
    /// Implements IRootCommonContext so code shared with other scenes can reach this root through
    /// ViewModelGarage.RootCommon.
    /// </summary>
    public class RootGarage : EZData.Context, IRootCommonContext {
        #region Garage Contexts
        /// <summary>
        /// Contexts with public setters can be replaced by other code after construction; those
        /// with private setters stay the instances the constructor made.
        /// </summary>
        public CompetitionContext CompetitionUI { get; set; }
        public SettingsContext SettingsUI { get; set; }
        public ControlSchemesContext ControlSchemesUI { get; set; }
        public StatisticsViewContext StatisticsUI { get; private set; }
        public AchievementsContext AchievementsUI { get; set; }
        public PlayerCarViewContext PlayerCarUI  { get; private set; }
        public CarStagesContext CarStagesUI { get; private set; }
        public UpgradeTypesViewContext UpgradeTypesUI { get; private set; }
        public CarBuyedStagesContext  CarBuyedStagesUI { get; private set; }
        public CarUpgradeProgressBarsContext CarUpgradeProgressBarsUI { get; private set; }
        public ConfirmDialogContext ConfirmDialogUI { get; private set; }
        public CarTiresContext CarTiresUI { get; private set; }
        public ActionButtonsContext ActionButtonsUI { get; private set; }
        public HelpContext HelpUI { get; set; }
        public ShareStatisticsDialogContext ShareStatisticsUI { get; set; }
        public AchStatsSetsMenuContext achStatsSetsMenuUI { get; set; }
        public TouchControllerContext TouchControllerUI { get; set; }
        public CompetitionTableContext CompetitionTableUI { get; set; }
        public PurchaseContext PurchaseUI { get; set; }
        public DriveContext DriveUI { get; set; }
        public UpgradeContext UpgradeUI { get; set; }
        public QuitFromModesContext QuitFromModesUI { get; set; }
        public InfoDialogContext InfoDialogUI { get; set; }
        public CarExhaustContext ExhaustUI { get; set; }
        public CarWheelsContext WheelsUI { get; set; }
        public CarNumberContext NumberUI { get; set; }
        public NotEnoughMoneyContext NotEnoughMoneyUI { get; set; }
        public ProcessingDialogContext ProcessingDialogUI { get; set; }
        public SocialContext SocialUI { get; set; }
        public ScreenshotContext ScreenshotUI { get; set; }
        public QuestsContext QuestsUI { get; set; }
        public AssistsContext AssistsUI { get; set; }
        public FreeRunContext FreeRunUI { get; set; }
        public BackButtonContext BackButtonUI { get; set; }
        public UpgradeSelectTableContext UpgradeSelectTableUI { get; set; }
        public PauseContext PauseUI { get; set; }
        public CarPaintContext PaintUI { get; set; }
        public CarTintContext TintUI { get; set; }
        public IfYouNeedHelpContext IfYouNeedHelpUI { get; set; }
        public LotteryContext LotteryUI { get; set; }
        public FreeContext FreeUI { get; set; }
        public LeaderboardContext LeaderboardUI { get; set; }
        public BannerContext BannerUI { get; set; }
        public BannerStockingContext BannerStockingUI { get; set; }

        #endregion Garage Contexts

        #region Models
        /// <summary>
        /// Each model property is filled from that model's static Instance in the constructor; the
        /// public setters let other code swap a model afterwards.
        /// </summary>
        public PlayerSettingsModel ModelSettings { get; set; }
        /// <summary>
        /// Declared with the base model type but assigned PlayerStatisticsModel.Instance, so that
        /// instance must be assignable to PlayerStatisticsBaseModel.
        /// </summary>
        public PlayerStatisticsBaseModel ModelStatistics { get; set; }
        public PlayerAchievementsModel ModelAchievement { get; set; }

        /// <summary>
        /// The car models from here on have private setters, so only this class can replace them;
        /// installed upgrades, visual upgrade parameters and competition stay publicly settable.
        /// </summary>
        public PlayerCarModel ModelPlayerCar {get; private set;}
        public CarBuyedStagesModel ModelCarBuyedStages {get; private set;}
        public StagePriceModel ModelStagePrice {get; private set;}
        public CarUpgradeProgressBarsModel ModelCarUpgradeProgressBars {get; private set;}
        public CarInstalledUpgradesModel ModelCarInstalledUpgrades {get; set;}
        public CarTiresGarageModel ModelCarTires {get; private set;}
        public CarVisualUpgradeParamsModel ModelCarVisualUpgradeParams {get; set;}
        public CompetitionModel ModelCompetition {get; set;}
        /// <summary>
        /// A context despite sitting among the models; the constructor creates it together with the
        /// screen contexts and does not pass it the root.
        /// </summary>
        public VisibilityManagerContext VisibilityManagerUI { get; set; }
        public CarExhaustModel ModelCarExhaust { get; set; }
        public CarWheelsModel ModelCarWheels { get; set; }

        /// <summary>
        /// These models are assigned in a different order than they are declared; declaration order
        /// has no effect on setup.
        /// </summary>
        public SocialModel ModelSocial { get; set; }
        public SwitchCameraSurvayModeModel ModelSwitchCameraSurvayMode { get; set; }
        public CarPaintModel ModelCarPaint { get; set; }
        public CarTintModel ModelCarTint { get; set; }
        public ScreenshotModel ModelScreenshot { get; set; }
        public QuestsModel ModelQuests { get; set; }
        public PlayerEventsModel ModelPlayerEvents { get; set; }
        public CarHoodModel ModelCarHood { get; set; }
        public LotteryModel ModelLottery { get; set; }
        public PlayerLeaderboardModel ModelLeaderboard { get; set; }

        #endregion Models

        /// <summary>
        /// Order matters here: while it is being constructed, a child context cannot see a sibling
        /// created later through the root, because that property is still null at that point.
        /// </summary>
        public RootGarage() {
            ModelSettings = PlayerSettingsModel.Instance;
            ModelStatistics = PlayerStatisticsModel.Instance;
            ModelAchievement = PlayerAchievementsModel.Instance;

            // Another garage models
            ModelPlayerCar = PlayerCarModel.Instance;
            ModelCarBuyedStages = CarBuyedStagesModel.Instance;
            ModelStagePrice = StagePriceModel.Instance;
            ModelCarUpgradeProgressBars = CarUpgradeProgressBarsModel.Instance;
            ModelCarInstalledUpgrades = CarInstalledUpgradesModel.Instance;
            ModelCarTires = CarTiresGarageModel.Instance;
            ModelCarVisualUpgradeParams = CarVisualUpgradeParamsModel.Instance;
            ModelCompetition = CompetitionModel.Instance;
            ModelCarExhaust = CarExhaustModel.Instance;
            ModelCarWheels = CarWheelsModel.Instance;
            ModelScreenshot = ScreenshotModel.Instance;
            ModelSocial = SocialModel.Instance;
            ModelCarHood = CarHoodModel.Instance;
            ModelQuests = QuestsModel.Instance;
            ModelPlayerEvents = PlayerEventsModel.Instance;
            ModelLottery = LotteryModel.Instance;
            ModelSwitchCameraSurvayMode = SwitchCameraSurvayModeModel.Instance;
            ModelCarPaint = CarPaintModel.Instance;
            ModelCarTint = CarTintModel.Instance;
            ModelLeaderboard = PlayerLeaderboardModel.Instance;

            // MenuContexts
            SettingsUI = new SettingsContext(this);
            StatisticsUI = new StatisticsViewContext(this);
            AchievementsUI = new AchievementsContext(this);
            PlayerCarUI = new PlayerCarViewContext(this);
            UpgradeTypesUI = new UpgradeTypesViewContext(this);
            CarStagesUI = new CarStagesContext(this);
            // CarBuyedStagesContext, the dialog contexts and a few others are built without the
            // root, so they receive no reference to it through their constructor.
            CarBuyedStagesUI = new CarBuyedStagesContext();
            CarUpgradeProgressBarsUI = new CarUpgradeProgressBarsContext(this);
            ConfirmDialogUI = new ConfirmDialogContext();
            InfoDialogUI = new InfoDialogContext();
            NotEnoughMoneyUI = new NotEnoughMoneyContext();
            ProcessingDialogUI = new ProcessingDialogContext();
            CarTiresUI = new CarTiresContext(this);
            ActionButtonsUI = new ActionButtonsContext(this);
            CompetitionUI = new CompetitionContext(this);
            CompetitionTableUI = new CompetitionTableContext(this);
            VisibilityManagerUI = new VisibilityManagerContext();
            DriveUI = new DriveContext(this);
            UpgradeUI = new UpgradeContext(this);
            QuitFromModesUI = new QuitFromModesContext(this);
            ControlSchemesUI = new ControlSchemesContext(this);
            ExhaustUI = new CarExhaustContext(this);
            WheelsUI = new CarWheelsContext(this);
            NumberUI = new CarNumberContext(this);
            SocialUI = new SocialContext(this);
            ScreenshotUI = new ScreenshotContext(this);
            QuestsUI = new QuestsContext(this);
            AssistsUI = new AssistsContext();
            FreeRunUI = new FreeRunContext(this);
            BackButtonUI = new BackButtonContext(this);
            UpgradeSelectTableUI = new UpgradeSelectTableContext(this);
            // PauseUI is typed PauseContext but holds a PauseGarageContext, the variant
            // constructed with this garage root.
            PauseUI = new PauseGarageContext(this);
            PaintUI = new CarPaintContext(this);
            TintUI = new CarTintContext(this);
            HelpUI = new HelpContext();
            IfYouNeedHelpUI = new IfYouNeedHelpContext(this);
            ShareStatisticsUI = new ShareStatisticsDialogContext(this);
            achStatsSetsMenuUI = new AchStatsSetsMenuContext();
            TouchControllerUI = new TouchControllerContext();
            LotteryUI = new LotteryContext(this);
            // PurchaseUI is the context the Samsung purchase listener reads product identifiers
            // from and calls Purchase on.
            PurchaseUI = new PurchaseContext(this);
            FreeUI = new FreeContext(this);
            BannerUI = new BannerContext(this);
            BannerStockingUI = new BannerStockingContext(this);
            // LeaderboardUI is created last; every context exists once the constructor returns,
            // and none is created lazily.
            LeaderboardUI = new LeaderboardContext(this);
        }
    }
}
