/*
 * Waits for this object's fade binding to finish and, once the table has faded out, asks the
 * player car context to show the cars table; fading in does nothing.
 */
using UnityEngine;

public class UpgradeTableFadeController : MonoBehaviour {
	public ViewModelGarage ViewModel;

	void Reset() {
		InitViewModel();
	}

	void InitViewModel() {
		// Init View Model
		if (ViewModel == null) {
			ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
		}
	}
	
	void Start() {
		InitViewModel();
		NguiFadeVisibilityBinding fade = GetComponent<NguiFadeVisibilityBinding>();
		fade.OnFadeFinish += new NguiFadeVisibilityBinding.FadeFinish(OnFadeFinish);
	}

	void OnFadeFinish(bool IsVisible) {
		if (!IsVisible) {
			ViewModel.RootGarage.PlayerCarUI.ShowCarsTable();
		}

	}
}
