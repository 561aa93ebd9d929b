/*
 * Builds the end-screen backdrop. It moves the player car to spawnPoint, captures the screen into
 * this object's UITexture through ScreenshotMaster, then destroys the car and the track and frees
 * unused assets. OnDestroy clears the texture reference from the UITexture.
 */
using UnityEngine;
using System;

public class RenderBackground : MonoBehaviour {
    public ScreenshotMaster screenshot;
    public Transform spawnPoint;
    public GameObject trackObject;
    private UITexture sprite;

    private void Start() {
        // Positioning and capture come before the destroy calls, so the car still exists when Take
        // runs.
        if (PlayerCar.IsActive() && spawnPoint != null) {
            PlayerCar.currentTransform.position = spawnPoint.position;
            PlayerCar.currentTransform.rotation = spawnPoint.rotation;
        }

        if (screenshot != null) {
            sprite = gameObject.GetComponent<UITexture>();
            if (sprite != null) { sprite.mainTexture = screenshot.Take(); }
        }

        if (PlayerCar.IsActive()) {
            // DestroyImmediate instead of Destroy, so the objects are gone before
            // UnloadUnusedAssets runs later in this method.
            DestroyImmediate(PlayerCar.currentObject);
        }

        if (trackObject != null) {
            DestroyImmediate(trackObject);
            trackObject = null;
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    private void OnDestroy() {
        if (sprite != null) {
            sprite.mainTexture = null;
        }
    }
}
