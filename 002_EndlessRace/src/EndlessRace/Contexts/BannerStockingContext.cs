/*
 * Stocking banner that shows itself on construction on even game-start counts, until it has been
 * tapped and while the player-events flag allows it. OpenStore clears that flag, grants the
 * recovery reward on the first tap only, opens the store page and logs the tap.
 */
using UnityEngine;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts {
	public class BannerStockingContext : BaseVisibilityContext {
		private readonly RootGarage _root;
		
		public BannerStockingContext( RootGarage root ) {
			_root = root;
			
			if ( _root.ModelSettings.GameStartsNumber % 2 == 0 && !_root.ModelSettings.IsStockingBannerClicked &&
			    	_root.ModelPlayerEvents.ShowStockingBannerOnStart )
				Show();
		}
		
		/// <summary>
		/// Unlike BannerContext, showing does not clear the start flag; only OpenStore clears it.
		/// </summary>
		public override void Show() {
			_root.ModelSettings.ButtonClickLogged( "Stocking Banner Show" );
			base.Show();
		}
		
		public void OpenStore() {
			_root.ModelPlayerEvents.ShowStockingBannerOnStart = false;
			
			// IsStockingBannerClicked makes the RecoveryCount reward one-time, however often the
			// banner is tapped.
			if ( !_root.ModelSettings.IsStockingBannerClicked ) {
				_root.ModelSettings.IsStockingBannerClicked = true;
				_root.ModelSettings.RecoveryCount += Configs.LotteryStockingReward;
			}
			
			Application.OpenURL( "market://details?id=com.dalmevan.christmasstockings" );
			_root.ModelSettings.ButtonClickLogged( "Stocking Banner Tap" );
		}
	}
}
