/*
 * Counts each opened Facebook session toward achievement achv_common_2, listening only while the
 * component is enabled and finding a view model at start if none is assigned.
 */
using UnityEngine;
using EndlessRace.Common;

public class FBEventListener : MonoBehaviour {
	public ViewModelCommon ViewModel = null;

	void OnEnable() {
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
	}
	
	void OnDisable() {
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
	}

	// Use this for initialization
	void Start () {
		if (ViewModel == null) ViewModel = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
	}
	
	void sessionOpenedEvent() {
        // Needs ViewModel assigned in the Inspector or found by Start; each session adds one.
        ViewModel.RootCommon.ModelAchievement.UpdateCount("achv_common_2", 1);
	}
}
