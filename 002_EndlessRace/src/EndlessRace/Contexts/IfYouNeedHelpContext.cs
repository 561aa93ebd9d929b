/*
 * Help dialog built on BaseDialog; it keeps the garage root, and its Hide only calls the base
 * version.
 */
using EZData;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts
{

    public class IfYouNeedHelpContext : BaseDialog
    {
        private RootGarage _root;

        public IfYouNeedHelpContext(RootGarage root)
        {
            _root = root;
        }

        public override void Hide()
        {
            base.Hide();
        }
    }

}
