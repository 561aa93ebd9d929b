/*
 * On a successful result, shows the localized "YouAreNumber" format string filled with the
 * finishing place; otherwise hides this object.
 */
using UnityEngine;

public class YouAreNumber : MonoBehaviour {
    void Start() {
        if (EndGameArgs.currentArgs.success) {
            var label = gameObject.GetComponent<UILabel>();
            label.text = string.Format(Localization.Localize("YouAreNumber"), EndGameArgs.currentArgs.place);
        }
        else {
            gameObject.SetActive(false);
        }
    }
}
