/*
 * Reacts to Twitter events through the shared view model: a login counts toward achievement
 * achv_common_3, a finished request hides the info dialog, and a failed request shows its error in
 * that dialog. Handlers attach in OnEnable and detach in OnDisable, so events only arrive while
 * the component is enabled.
 */
using UnityEngine;
using EndlessRace.Common;

public class TwitterEventListener : MonoBehaviour {
	public ViewModelCommon ViewModel = null;

	void OnEnable() {
		TwitterManager.loginSucceededEvent += loginSucceeded;
		TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
		TwitterManager.requestDidFailEvent += requestDidFailEvent;
	}

	void requestDidFinishEvent (object result)
	{
		// A null result leaves the dialog open.
		if (result != null) {
			ViewModel.RootCommon.InfoDialogUI.Hide();
		}
	}
	
	void OnDisable() {
        TwitterManager.loginSucceededEvent -= loginSucceeded;
        TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= requestDidFailEvent;
	}

	// Use this for initialization
	void Start () {
		if (ViewModel == null) ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
	}

	void loginSucceeded(string screenname) {
		ViewModel.RootCommon.ModelAchievement.UpdateCount("achv_common_3", 1);
	}
	
	void postSucceeded() {
		ViewModel.RootCommon.ProcessingDialogUI.Hide();
	}
	
	void requestDidFailEvent(string error) {
		// Hides the dialog first so the failure message replaces whatever it showed; for example,
		// error "timeout" displays "Error: timeout".
		ViewModel.RootCommon.InfoDialogUI.Hide();
		ViewModel.RootCommon.InfoDialogUI.Show("Twitting failed", "Error: " + error, "OK");
		Debug.LogWarning(error);
	}
}
