/*
 * Handles the garage back button. Each click closes only the first visible item in a fixed order:
 * the buy button, free run, the paint, tint, exhaust, wheels and number panels, the upgrade panel,
 * then the competition table. Closing an upgrade-related panel also leaves upgrade mode. With
 * nothing open, it hides itself, returns the camera to the survey point and logs the click.
 */
using EZData;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts {
	public class BackButtonContext : Context {
		public delegate void OnExitFromUpgradeDelegate();
		/// <summary>
		/// Raised whenever an upgrade-related panel is closed, before the select table is hidden.
		/// </summary>
		public event OnExitFromUpgradeDelegate OnExitFromUpgrade;

		public BackButtonContext( RootGarage root ) {
			_root = root;
		}

		private readonly RootGarage _root;
		private readonly Property<bool> _privateIsVisibleProperty = new Property<bool>();
		public Property< bool > IsVisibleProperty { get { return _privateIsVisibleProperty; } }
		public bool IsVisible { get { return IsVisibleProperty.GetValue(); } set { IsVisibleProperty.SetValue(value); } }

		public void OnClick() {
			// The order of these checks sets the priority when several items are visible at once.
			if ( _root.PlayerCarUI.IsBuyButtonVisible ) {
				_root.PlayerCarUI.HideBuyButton();
			} else if ( _root.FreeRunUI.IsVisible ) {
				_root.FreeRunUI.Hide();
				BackCameraToRotateAroundMode();
			} else if ( _root.PaintUI.IsVisible ) {
				_root.PaintUI.Hide();
				ExitFromUpgradeMode();
			} else if ( _root.TintUI.IsVisible ) {
				_root.TintUI.Hide();
				ExitFromUpgradeMode();
			} else if ( _root.ExhaustUI.IsVisible ) {
				_root.ExhaustUI.Hide();
				ExitFromUpgradeMode();
			} else if ( _root.WheelsUI.IsVisible ) {
				_root.WheelsUI.Hide();
				ExitFromUpgradeMode();
			} else if ( _root.NumberUI.IsVisible ) {
				_root.NumberUI.Hide();
				ExitFromUpgradeMode();
			} else if ( _root.UpgradeUI.IsVisible ) {
				_root.UpgradeUI.Hide();
				ExitFromUpgradeMode();
			} else if ( _root.CompetitionTableUI.IsVisible ) {
				_root.CompetitionTableUI.Hide();
				BackCameraToRotateAroundMode();
			} else {
				IsVisible = false;
				// The camera controller is looked up on every such click rather than cached.
				GarageCameraController cameraController = UnityEngine.Object.FindObjectOfType( typeof( GarageCameraController ) ) as GarageCameraController;
				cameraController.MoveCamToGarageSurvayPoint();
				_root.ModelSettings.ButtonClickLogged( "Main Menu" );
				_root.PlayerCarUI.HideArrows();
				_root.PlayerCarUI.IsCharBarVisible = false;
			}
		}
		
		/// <summary>
		/// Fires OnExitFromUpgrade, hides the upgrade select table, returns the camera to
		/// move-to-position and refreshes the progress bars.
		/// </summary>
		private void ExitFromUpgradeMode() {
			if ( OnExitFromUpgrade != null )
				OnExitFromUpgrade();
			_root.UpgradeSelectTableUI.Hide();
			BackCameraToRotateAroundMode();
			_root.CarUpgradeProgressBarsUI.UpdateProgressBars();
		}
		
		private void BackCameraToRotateAroundMode() {
			_root.ModelSwitchCameraSurvayMode.SwitchToMoveToPosition();
		}
	}
}
