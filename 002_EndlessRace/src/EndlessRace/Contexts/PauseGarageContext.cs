/*
 * Garage pause menu with no main buttons. Showing it opens the settings panel with the back button
 * on, and going back closes the whole menu, calling OnHidePauseMenu if it is set.
 */
using EndlessRace.Common;

namespace EndlessRace.Contexts {
    public class PauseGarageContext : PauseContext {
        public PauseGarageContext(IRootCommonContext root) : base(root) { }

        #region Methods

        public override void ShowMenuButtons() {
            IsBackButton = true;
            // This runs the base OnSettings, since this class doesn't override it, so IsBackButton
            // is set here instead.
            OnSettings();
            base.ShowMenuButtons();
        }

        public override void OnBackButton() {
            // HideMenuButtons runs first, so OnHidePauseMenu fires before the panels are hidden
            // and the title is cleared.
            HideMenuButtons();
            base.OnBackButton();
        }

        public override void HideMenuButtons() {
            if (OnHidePauseMenu != null) {
                OnHidePauseMenu();
            }

            base.HideMenuButtons();
        }
        
        #endregion
    }
}
