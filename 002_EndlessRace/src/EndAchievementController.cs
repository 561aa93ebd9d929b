/*
 * Drives the popup that describes one achievement. Open fills in the icon, the localized name and
 * description, and the reward from the model, then shows the popup at full alpha. Any mouse press
 * or new touch anywhere starts closing it, and Update fades the panel out with Tween.QuadEaseIn
 * over closeTimeout seconds before deactivating the object. closeStart holds the time the close
 * began, and zero means no close is under way.
 */
using UnityEngine;

public class EndAchievementController : MonoBehaviour {
    public UIPanel panel;
    public UISprite aicon;
    public UILabel aname;
    public UILabel adesc;
    public UILabel arwrd;
    public EndPlayerAchievementModel amodel;
    private float closeStart;
    
    public float closeTimeout = 0.2f;

    private void Update() {
        // Input is read only while this object is active, since Update doesn't run otherwise.
        if (Input.GetMouseButtonDown(0)) {
            closeStart = Time.time;
        }
        if (Input.touches.Length > 0) {
            for (int i = 0; i < Input.touches.Length; i++) {
                if (Input.touches[i].phase == TouchPhase.Began) {
                    closeStart = Time.time;
                }
            }
        }

        // Compared with float.Epsilon instead of zero, so a press at Time.time 0 would not start a
        // close.
        if (closeStart > float.Epsilon) {
            float delta = Time.time - closeStart;
            if (panel != null) {
                // The alpha goes from 1 down by 1, reaching 0 at closeTimeout.
                panel.alpha = Tween.Apply(Tween.QuadEaseIn, delta, 1.0f, -1.0f, closeTimeout);
            }

            if (delta >= closeTimeout) {
                // Reset before deactivating so the next Open starts with no close pending.
                closeStart = 0.0f;
                gameObject.SetActive(false);
            }
        }
    }

    public void Close() {
        // Starts a fade only when none is running, so repeated calls don't restart it.
        if (closeStart < float.Epsilon) {
            closeStart = Time.time;
        }
    }

    public void Open(string sprite) {
        if (aicon != null) {
            aicon.spriteName = sprite;
            aicon.MakePixelPerfect();
        }
        if (aname != null) {
            aname.text = Localization.Localize(sprite);
        }
        if (adesc != null) {
            adesc.text = Localization.Localize(sprite + "_desc");
        }
        if (arwrd != null && amodel != null) {
            // The reward is looked up by the same sprite name used as the achievement key.
            arwrd.text = amodel.GetReward(sprite).ToString();
        }
        if (panel != null) {
            panel.alpha = 1.0f;
        }
        // Cancels any fade in progress so a reopened popup stays at full alpha.
        closeStart = 0.0f;
        gameObject.SetActive(true);
    }
}
