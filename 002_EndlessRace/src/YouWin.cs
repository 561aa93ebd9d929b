/*
 * Sets the label to the localized won or lost text according to the result's success flag.
 */
using UnityEngine;

public class YouWin : MonoBehaviour {

	void Start () {
        var label = gameObject.GetComponent<UILabel>();
        label.text = (EndGameArgs.currentArgs.success) ? Localization.Localize("YOU WON") : Localization.Localize("YOU LOST");
	}
}
