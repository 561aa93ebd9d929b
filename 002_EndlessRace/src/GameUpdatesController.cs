/*
 * Keeps the last seen bundle version in PlayerPrefs and updates it at startup when the running
 * build is newer. It can also spawn an update-info dialog under a panel.
 */
using UnityEngine;

public class GameUpdatesController : MonoBehaviour {
	public GameObject UpdateInfoDialog;
	public GameObject InfoDialogPanel;

	public string LastSavedBundleVersion {
		get {
			return PlayerPrefs.GetString("LastSavedBundleVersion");
		}
		set {
			PlayerPrefs.SetString("LastSavedBundleVersion", value);
		}
	}

	// Use this for initialization
	void Awake () {
		TrackedBundleVersionInfo currentBundleVersion = new TrackedBundleVersion().current;
		// This comparison uses an operator between TrackedBundleVersionInfo and string, and the
		// stored string changes only when that operator reports the current build as newer.
		if(currentBundleVersion > LastSavedBundleVersion) {
			LastSavedBundleVersion = currentBundleVersion.ToString();
		}
	}

	void ShowUpdateInfoDialog() {
		if(UpdateInfoDialog != null) {
			GameObject go = Instantiate(UpdateInfoDialog, Vector3.zero, Quaternion.identity) as GameObject;
			// InfoDialogPanel must be assigned whenever UpdateInfoDialog is, and the local scale
			// and position are reset after parenting.
			go.transform.parent = InfoDialogPanel.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
		}
	}

}
