/*
 * Screen context whose only behavior is to log a "Gifts" button click through the settings model
 * each time it is shown, before the base visibility handling runs.
 */
using UnityEngine;
using EZData;

using EndlessRace.Garage.GUI;
namespace EndlessRace.Contexts
{
    public class FreeContext : BaseVisibilityContext
    {
        private RootGarage _root;
        
		public FreeContext(RootGarage root)
		{
            _root = root;
		}

        public override void Show()
        {
            _root.ModelSettings.ButtonClickLogged("Gifts");
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

    }
}
