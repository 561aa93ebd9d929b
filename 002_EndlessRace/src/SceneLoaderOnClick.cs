/*
 * Loads sceneName through LoadingController when this object receives NGUI's OnClick; the default
 * is GarageScene.
 */
using UnityEngine;

public class SceneLoaderOnClick : MonoBehaviour {
    public string sceneName = "GarageScene";

    private void OnClick() {
        LoadingController.LoadLevel(sceneName, false);
    }
}
