/*
 * Gold paint banner that shows itself on construction when the game-start count is odd and the
 * player-events flag allows it. Show logs the display and clears the flag, so it is shown once.
 */
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts {
	public class BannerContext : BaseVisibilityContext {
		private readonly RootGarage _root;

		public BannerContext( RootGarage root ) {
			_root = root;
			// For example, start number 3 gives 3 % 2 == 1; even counts go to the stocking banner.
			if ( _root.ModelSettings.GameStartsNumber % 2 == 1 && _root.ModelPlayerEvents.ShowGoldBannerOnStart )
				Show();
		}

		public override void Show() {
			_root.ModelSettings.ButtonClickLogged( "Gold Paint Banner Show" );
			_root.ModelPlayerEvents.ShowGoldBannerOnStart = false;
			base.Show();
		}
	}
}
