/*
 * Toggles a target's active state on click: the parent when IsTargetParent is set, otherwise the
 * assigned target, otherwise this object.
 */
using UnityEngine;
using EndlessRace;

public class EnableDisableOnClick : MonoBehaviour {

    public GameObject target;
    public bool IsTargetParent;

    private void OnClick()
    {
        if (IsTargetParent) {
            target = transform.parent.gameObject;
        } else if (target == null) {
            target = gameObject;
        }
        target.SetActive(!target.activeSelf);

    }
}
