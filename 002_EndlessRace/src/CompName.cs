/*
 * Sets the attached label to the localized text keyed by "CompName" plus the competition index.
 */
using UnityEngine;

public class CompName : MonoBehaviour {

	void Start () {
        var label = gameObject.GetComponent<UILabel>();
        label.text = Localization.Localize("CompName" + EndGameArgs.currentArgs.compIndex);
	}
}
