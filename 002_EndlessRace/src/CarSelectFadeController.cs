/*
 * Reacts to the fade of a sibling NguiFadeVisibilityBinding. After a fade-out that
 * ActionButtonsContext.OnSwitchToUpgrade requested, it shows the upgrade select table and clears
 * the request. After a fade-in it shows the action buttons.
 */
using UnityEngine;

public class CarSelectFadeController : MonoBehaviour {

	public ViewModelGarage ViewModel;
	
	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor, so the view model is
	/// filled in before play.
	/// </summary>
	private void Reset() {
		InitViewModel();
	}
	
	private void InitViewModel() {
		if ( ViewModel == null ) {
			ViewModel = FindObjectOfType( typeof( ViewModelGarage ) ) as ViewModelGarage;
		}
	}

	void Start () {
		InitViewModel();
		NguiFadeVisibilityBinding fade = GetComponent<NguiFadeVisibilityBinding>();
		fade.OnFadeFinish += OnFadeFinish;
	}
	
	void OnFadeFinish( bool IsVisible ) {
		// The flag is cleared after use, so the next fade-out does not open the upgrade table
		// again.
		if ( !IsVisible && ViewModel.RootGarage.ActionButtonsUI.IsSwitchToUpgrade ) {
			ViewModel.RootGarage.UpgradeSelectTableUI.Show();
			ViewModel.RootGarage.ActionButtonsUI.IsSwitchToUpgrade = false;
		}
		if ( IsVisible ) {
			ViewModel.RootGarage.ActionButtonsUI.Show();
		}
	}
}
