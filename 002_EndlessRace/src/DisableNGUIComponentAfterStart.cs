/*
 * Each time the object is enabled, waits until the end of that frame and then disables its
 * UIAnchor or UIStretch, chosen by type. The chosen component can therefore still run during that
 * frame before it is switched off.
 */
using UnityEngine;

public class DisableNGUIComponentAfterStart : MonoBehaviour {
    public enum ComponentType {
        UIAnchor,
        UIStretch
    }

    public ComponentType type;

    private void OnEnable() {
        StartCoroutine(Wait());
    }

    private System.Collections.IEnumerator Wait() {
        // Waiting for the end of the frame lets the component's own updates for this frame run
        // first.
        yield return new WaitForEndOfFrame();
        MonoBehaviour comp = null;

        switch (type) {
            case ComponentType.UIAnchor:
                comp = GetComponent<UIAnchor>();
                break;
            case ComponentType.UIStretch:
                comp = GetComponent<UIStretch>();
                break;
        }
        
        // If the object has no such component, nothing is disabled and no error is raised.
        if (comp != null) { comp.enabled = false; }
        yield return 0;
    }
}
