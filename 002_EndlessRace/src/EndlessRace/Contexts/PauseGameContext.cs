/*
 * In-race pause menu that adds logo, quit, restart and resume buttons to the shared ones. Opening
 * any sub-panel hides these buttons and shows the back button; going back restores them. Each
 * ShowMenuButtons call advances a counter that shows a fullscreen ad through ChartboostController
 * on every third call. Quit and restart end the run through Player.manager, and restart first
 * marks the transition as a retry.
 */
using EndlessRace.Common;

namespace EndlessRace.Contexts {
    public class PauseGameContext : PauseContext {
        public PauseGameContext(IRootCommonContext root) : base(root) { }

        private int adsCounter;

        #region Methods

        public override void ShowMenuButtons() {
            QuitRun = true;
            Restart = true;
            Resume = true;
            Logo = true;

            // The counter cycles 1, 2, 0 starting from 0, so the ad shows on the 2nd, 5th, 8th
            // call and so on. The cycle advances even when no controller exists, and returning
            // through OnBackButton also counts as a call.
            adsCounter++;
            if (adsCounter >= 3) {
                adsCounter = 0;
            }
            if (ChartboostController.Instance != null && adsCounter == 2) {
                ChartboostController.Instance.ShowFullScreenAD();
            }

            base.ShowMenuButtons();
        }

        public override void OnBackButton() {
            // The main buttons are restored before the base method hides the panels and clears the
            // title.
            ShowMenuButtons();
            base.OnBackButton();
        }

        public override void OnAssists() {
            // The main buttons are hidden and the back button is shown before the base method
            // switches panels; the same order holds in OnControls and OnSettings.
            HideMainMenu();
            IsBackButton = true;
            base.OnAssists();

        }

        public override void OnControls() {
            HideMainMenu();
            IsBackButton = true;
            base.OnControls();
        }

        public override void OnSettings() {
            HideMainMenu();
            IsBackButton = true;
            base.OnSettings();
        }

        public override void HideMenuButtons() {
            HideMainMenu();
            base.HideMenuButtons();
        }

        public void HideMainMenu() {
            Logo = false;
            QuitRun = false;
            Restart = false;
            Resume = false;
        }

        public void OnQuit() {
            // Does nothing when no player is active.
            if (Player.IsActive()) {
                Player.manager.OnEndDefault();
            }
        }

        public void OnRestart() {
            if (Player.IsActive()) {
                // The transition type must be set before OnEndDefault so the end of the run is
                // handled as a retry.
                Player.manager.transitionType = GameManager.TransitionType.Retry;
                Player.manager.OnEndDefault();
            }
        }

        #endregion
    }
}
