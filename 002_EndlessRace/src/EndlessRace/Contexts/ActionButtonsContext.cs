/*
 * Visibility context for the garage action buttons. Show only shows when the player car view has a
 * selected car that is bought and the cars table is visible, and hides otherwise.
 * OnSwitchToUpgrade raises the flag that CarSelectFadeController consumes after the next fade-out.
 */
using EZData;
using EndlessRace.Garage.GUI;

namespace EndlessRace.Contexts {
	public class ActionButtonsContext : BaseVisibilityContext {
		public ActionButtonsContext( RootGarage root ) {
			_root = root;
		}
		
		private RootGarage _root;
		
		private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
		public Property< bool > IsActiveProperty { get { return _privateIsActiveProperty; } }
		/// <summary>
		/// Bound through IsActiveProperty, whose name differs from this wrapper's.
		/// </summary>
		public bool IsButtonsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateIsSurvayProperty = new Property<bool>();
		public Property< bool > IsSurvayProperty { get { return _privateIsSurvayProperty; } }
		public bool IsSurvay { get { return IsSurvayProperty.GetValue(); } set { IsSurvayProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateIsDriveProperty = new Property<bool>();
		public Property< bool > IsDriveProperty { get { return _privateIsDriveProperty; } }
		public bool IsDrive { get { return IsDriveProperty.GetValue(); } set { IsDriveProperty.SetValue(value); } }
		
		private readonly Property<bool> _privateIsSwitchToUpgradeProperty = new Property<bool>();
		public Property< bool > IsSwitchToUpgradeProperty { get { return _privateIsSwitchToUpgradeProperty; } }
		public bool IsSwitchToUpgrade { get { return IsSwitchToUpgradeProperty.GetValue(); } set { IsSwitchToUpgradeProperty.SetValue(value); } }

		public override void Show() {
			// Calling Show can therefore hide the buttons, for example when the selected car is
			// not bought.
			if ( _root.PlayerCarUI.SelectedCar != null && _root.PlayerCarUI.SelectedCar.IsBought && _root.PlayerCarUI.IsCarsTableVisible ) {
				base.Show();
			} else {
				base.Hide();
			}
		}
		
		/// <summary>
		/// Sets a request only; CarSelectFadeController opens the upgrade table on fade-out and
		/// resets the flag.
		/// </summary>
		public void OnSwitchToUpgrade() {
			IsSwitchToUpgrade = true;
		}
	}
}
