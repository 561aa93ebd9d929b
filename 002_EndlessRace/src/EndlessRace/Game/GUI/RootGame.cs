/*
 * Binding root for the race scene: an EZData Context whose properties hold the models and UI
 * contexts that the NGUI view binds to. The constructor first points each model property at its
 * shared Instance singleton, then builds the child contexts, most of which receive this root.
 * InAppControllerGame reaches ModelSettings and InfoDialogUI through ViewModelGame.RootGame, and
 * ViewModelGame also exposes this object as RootCommon.
 */
using EndlessRace.Common;
using EndlessRace.Contexts;
using EZData;

namespace EndlessRace.Game.GUI
{
	public class RootGame : Context, IRootCommonContext
	{
		public RootGame()
		{
			ModelSettings = PlayerSettingsModel.Instance;
			// ModelAchievementGame and ModelAchievement both hold
			// PlayerAchievementsModel.Instance, so they are two names for one object.
			ModelAchievementGame = PlayerAchievementsModel.Instance;
			// The property is typed as the base statistics model, and this scene stores the
			// game-specific PlayerStatisticsGameModel singleton in it.
			ModelStatistics = PlayerStatisticsGameModel.Instance;
			ModelCarUpgradeParams = CarUpgradeParamsModel.Instance;
			ModelCarInstalledUpgrades = CarInstalledUpgradesModel.Instance;
			ModelPlayerCarGame = PlayerCarGameModel.Instance;
			ModelCarTiresGame = CarTiresGameModel.Instance;
			ModelCompetition = CompetitionModel.Instance;
			ModelScreenshot = ScreenshotModel.Instance;
			ModelSocial = SocialModel.Instance;
			ModelAchievement = PlayerAchievementsModel.Instance;
			ModelCarHood = CarHoodModel.Instance;
			ModelCarVisualUpgradeParams = CarVisualUpgradeParamsModel.Instance;
			ModelQuests = QuestsModel.Instance;
			ModelPlayerEvents = PlayerEventsModel.Instance;
			ModelCarPaint = CarPaintModel.Instance;
			ModelCarExhaust = CarExhaustModel.Instance;

			// Contexts are created only after every model is set, so any context that reads its
			// parent's models while being built finds them.
			SettingsUI = new SettingsContext(this);
			PlayerCarGameUI = new PlayerCarGameContext(this);
			ControlSchemesUI = new ControlSchemesContext(this);
			SocialUI = new SocialContext(this);
			ScreenshotUI = new ScreenshotContext(this);
			InfoDialogUI = new InfoDialogContext();
			ProcessingDialogUI = new ProcessingDialogContext();
			QuestsUI = new QuestsGameContext(this);
			AchievementsUI = new AchievementsContext(this);
			// PauseUI is declared as PauseContext but holds the scene-specific PauseGameContext.
			PauseUI = new PauseGameContext(this);
			// AssistsUI, HelpUI and the two dialog contexts are built without a reference to this
			// root.
			AssistsUI = new AssistsContext();
			HelpUI = new HelpContext();
		}
		
		public PlayerAchievementsModel ModelAchievementGame { get; set; }
        public CarUpgradeParamsModel ModelCarUpgradeParams { get; set; }
        public PlayerStatisticsBaseModel ModelStatistics { get; set; }
		public ScreenshotModel ModelScreenshot { get; set; }

		public PlayerSettingsModel ModelSettings { get; set; }
		public CompetitionModel ModelCompetition { get; set; }
		public QuestsModel	ModelQuests { get; set; }
		public PlayerEventsModel ModelPlayerEvents { get; set; }
		public CarHoodModel ModelCarHood { get; set; }
		public CarVisualUpgradeParamsModel ModelCarVisualUpgradeParams { get; set; }

		/// <summary>
		/// Not assigned by the constructor; it stays null unless set from outside.
		/// </summary>
		public CompetitionTableContext CompetitionTableUI { get; set; }

		public CarInstalledUpgradesModel ModelCarInstalledUpgrades { get; set; }
        public PlayerCarGameModel ModelPlayerCarGame { get; set; }
        public CarTiresGameModel ModelCarTiresGame { get; set; }
        public SocialModel ModelSocial { get; set; }
		public PlayerAchievementsModel ModelAchievement { get; set; }
		public CarPaintModel ModelCarPaint { get; set; }
		public CarExhaustModel ModelCarExhaust { get; set; }

		public SettingsContext SettingsUI { get; set; }
		public ControlSchemesContext ControlSchemesUI { get; set; }
		public PlayerCarGameContext PlayerCarGameUI { get; set; }
        public SocialContext SocialUI { get; set; }
		public ScreenshotContext ScreenshotUI { get; set; }
		public InfoDialogContext InfoDialogUI { get; set; }
		public ProcessingDialogContext ProcessingDialogUI { get; set; }
        public QuestsGameContext QuestsUI { get; set; }
        public AchievementsContext AchievementsUI { get; set; }
        public PauseContext PauseUI { get; set; }
        public AssistsContext AssistsUI { get; set; }
        public HelpContext HelpUI { get; set; }
    }
}
