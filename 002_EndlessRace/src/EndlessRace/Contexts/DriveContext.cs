/*
 * Garage drive view whose Show and Hide also switch the survey camera: Show switches it to its
 * modes and Hide to its move-to-position state, each before the visibility flag changes.
 */
using EZData;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{

    public class DriveContext : BaseVisibilityContext
    {
        public RootGarage _root;

        public DriveContext(RootGarage root)
        {
            _root = root;
        }

        public override void Hide()
        {
            _root.ModelSwitchCameraSurvayMode.SwitchToMoveToPosition();
            base.Hide();
        }

        public override void Show()
        {
            _root.ModelSwitchCameraSurvayMode.SwitchToModes();
            base.Show();
        }
    }

}
