/*
 * Enables a BoxCollider while a screenshot is shown and disables it when the screenshot is
 * destroyed, following ScreenshotModel events. References are looked up in Reset and again in
 * Start if still empty, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class UIClickBlocker : MonoBehaviour
{
    public ScreenshotModel screenshotModel;
    public BoxCollider collider;

    void Reset()
    {
        if (collider == null)
        {
            collider = GetComponent<BoxCollider>();
        }
        if (screenshotModel == null)
        {
            screenshotModel = FindObjectOfType(typeof(ScreenshotModel)) as ScreenshotModel;
        }
    }

    void Start()
    {
        if (collider == null)
        {
            collider = GetComponent<BoxCollider>();
        }
        if (screenshotModel == null)
        {
            screenshotModel = FindObjectOfType(typeof(ScreenshotModel)) as ScreenshotModel;
        }

        // A ScreenshotModel must exist in the scene by Start, or subscribing throws.
        screenshotModel.OnScreenshotTaked += OnScreenshotTaked;
        screenshotModel.OnScreenshotDestroyed += OnScreenshotDestroyed;
    }

    void OnScreenshotTaked()
    {
        // The event alone is not enough; the collider turns on only if the model reports
        // IsScreenshotTaked.
        if (screenshotModel.IsScreenshotTaked)
        {
            this.collider.enabled = true;
        }
    }

    void OnScreenshotDestroyed()
    {
        this.collider.enabled = false;
    }

    void OnDestroy()
    {
        screenshotModel.OnScreenshotTaked -= OnScreenshotTaked;
        screenshotModel.OnScreenshotDestroyed -= OnScreenshotDestroyed; 
    }
}
