/*
 * Statistics-sharing dialog that disables garage touch input while shown and re-enables it on
 * Hide. BaseDialog.Show(title, text) bypasses the Show override here, so touches stay enabled on
 * that path.
 */
using EZData;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{

    public class ShareStatisticsDialogContext : BaseDialog
    {
        private RootGarage _root;

        public ShareStatisticsDialogContext(RootGarage root)
        {
            _root = root;
        }

        public override void Show()
        {
            _root.TouchControllerUI.DisableTouches();
            base.Show();
        }

        public override void Hide()
        {
            _root.TouchControllerUI.EnableTouches();
            base.Hide();
        }

    }

}
