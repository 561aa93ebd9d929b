/*
 * Gives one reference through which code reaches every shared game model (settings, competition,
 * statistics, screenshot, social, achievements, quests, player events and the car's hood,
 * upgrades, visual parameters, paint and exhaust) and every screen or dialog context. Each
 * property has a setter, so holders of the interface can replace any model or context, not only
 * read it.
 */
namespace EndlessRace.Common
{
    public interface IRootCommonContext
    {
        /// <summary>
        /// Thirteen data models, each settable on its own.
        /// </summary>
        PlayerSettingsModel ModelSettings { get; set; }
        CompetitionModel ModelCompetition { get; set; }
        PlayerStatisticsBaseModel ModelStatistics { get; set; }
        ScreenshotModel ModelScreenshot { get; set; }
        SocialModel ModelSocial { get; set; }
        PlayerAchievementsModel ModelAchievement { get; set; }
        QuestsModel ModelQuests { get; set; }
        PlayerEventsModel ModelPlayerEvents { get; set; }
        CarHoodModel ModelCarHood { get; set; }
        CarInstalledUpgradesModel ModelCarInstalledUpgrades { get; set; }
        CarVisualUpgradeParamsModel ModelCarVisualUpgradeParams { get; set; }
        CarPaintModel ModelCarPaint { get; set; }
        CarExhaustModel ModelCarExhaust { get; set; }

        /// <summary>
        /// Eleven UI contexts, written with their full namespace because the file has no using
        /// directives.
        /// </summary>
        EndlessRace.Contexts.CompetitionTableContext CompetitionTableUI { get; set; }
        EndlessRace.Contexts.SettingsContext SettingsUI { get; set; }
        EndlessRace.Contexts.ControlSchemesContext ControlSchemesUI { get; set; }
        EndlessRace.Contexts.AssistsContext AssistsUI { get; set; }
        EndlessRace.Contexts.SocialContext SocialUI { get; set; }
        EndlessRace.Contexts.ScreenshotContext ScreenshotUI { get; set; }
        EndlessRace.Contexts.InfoDialogContext InfoDialogUI { get; set; }
        EndlessRace.Contexts.ProcessingDialogContext ProcessingDialogUI { get; set; }
        EndlessRace.Contexts.PauseContext PauseUI { get; set; }
        EndlessRace.Contexts.AchievementsContext AchievementsUI { get; set; }
        EndlessRace.Contexts.HelpContext HelpUI { get; set; }
    }
}
