/*
 * Sets the end-screen headline from EndGameArgs. A crash or bust takes priority over the race
 * result; otherwise a competition shows win or lose according to success, and any other race shows
 * finished.
 */
using UnityEngine;

public class FinishText : MonoBehaviour {

	void Start () {
        string key;
        switch (EndGameArgs.currentArgs.deathType) {
            case Death.Type.Dead:
                key = "CRASHED";
                break;
            case Death.Type.Busted:
                key = "BUSTED";
                break;
            default:
                // For example, deathType Busted in a won competition still shows BUSTED, because
                // the death type is checked first.
                key = (EndGameArgs.currentArgs.type == EndGameArgs.Type.Competition) ?
                    (EndGameArgs.currentArgs.success ? "WIN" : "LOSE") : "FINISHED";
                break;
        }

        var label = gameObject.GetComponent<UILabel>();
	    // If the object has no label, nothing is set.
	    if (label != null) {
	        label.text = Localization.Localize(key);
	    }
	}
}
