/*
 * Binding root for the end-of-race screen: an EZData Context whose properties hold the models and
 * child UI contexts that the bound NGUI view reads. The constructor fills only the screenshot,
 * social, achievement and settings models from their shared Instance singletons. It then builds
 * the screenshot, info dialog, social and settings contexts. Every other property stays null until
 * something assigns it through its public setter. ViewModelEndGame creates one in Awake and hands
 * it out as RootCommon through IRootCommonContext.
 */
using EndlessRace.Common;
using EndlessRace.Contexts;
using EZData;

namespace EndlessRace.Game.GUI
{
    public class RootEndGame : Context, IRootCommonContext
    {
        public RootEndGame()
        {
            ModelScreenshot = ScreenshotModel.Instance;
            ModelSocial = SocialModel.Instance;
            ModelAchievement = PlayerAchievementsModel.Instance;
            ModelSettings = PlayerSettingsModel.Instance;

            // The models are assigned first, so a context that receives this root and reads its
            // models while being built already finds ModelScreenshot, ModelSocial and
            // ModelSettings set.
            ScreenshotUI = new ScreenshotContext(this);
            InfoDialogUI = new InfoDialogContext();
            SocialUI = new SocialContext(this);
            SettingsUI = new SettingsContext(this);
        }

        public PlayerSettingsModel ModelSettings { get; set; }
        public CompetitionModel ModelCompetition { get; set; }
        public PlayerStatisticsBaseModel ModelStatistics { get; set; }
        public ScreenshotModel ModelScreenshot { get; set; }
        public SocialModel ModelSocial { get; set; }
        public PlayerAchievementsModel ModelAchievement { get; set; }
        public QuestsModel	ModelQuests { get; set; }
        public PlayerEventsModel ModelPlayerEvents { get; set; }
        public CarHoodModel ModelCarHood { get; set; }
        public CarInstalledUpgradesModel ModelCarInstalledUpgrades { get; set; }
        public CarVisualUpgradeParamsModel ModelCarVisualUpgradeParams { get; set; }
        public CarPaintModel ModelCarPaint { get; set; }
        public CarExhaustModel ModelCarExhaust { get; set; }

        public CompetitionTableContext CompetitionTableUI { get; set; }
        public SettingsContext SettingsUI { get; set; }
        public ControlSchemesContext ControlSchemesUI { get; set; }
        public AssistsContext AssistsUI { get; set; }
        public SocialContext SocialUI { get; set; }
        public ScreenshotContext ScreenshotUI { get; set; }
        public InfoDialogContext InfoDialogUI { get; set; }
        public ProcessingDialogContext ProcessingDialogUI { get; set; }
        public PauseContext PauseUI { get; set; }
        public AchievementsContext AchievementsUI { get; set; }
        public HelpContext HelpUI { get; set; }
    }
}
