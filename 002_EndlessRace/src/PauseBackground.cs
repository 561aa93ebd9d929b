/*
 * Builds a screenshot backdrop from the game manager's pause events. Going paused captures a
 * texture, Paused fades the panel in by k, and Normal fades it out by 1 - k. Fully back to normal,
 * it hides the backdrop and destroys the texture. offCamera is switched off only while the game is
 * fully paused.
 */
using UnityEngine;

public class PauseBackground : MonoBehaviour
{
    public UITexture bgTexture;
    public ScreenshotMaster screenMaster;
    public Camera offCamera;

    private UIPanel panel;

    void Start()
    {
        panel = gameObject.GetComponent<UIPanel>();
        Player.manager.onPause += OnPause;
    }

    void OnPause(GameManager.PauseState state, float k)
    {
        if (bgTexture != null)
        {
            if (state == GameManager.PauseState.Normal && k >= 1)
            {
                if (bgTexture.mainTexture != null)
                {
                    // Each GoingPaused event assigns a new Take result, so the previous texture is
                    // destroyed here once the game is fully back to normal.
                    Destroy(bgTexture.mainTexture);
                    bgTexture.mainTexture = null;
                }
            }
            if (state == GameManager.PauseState.GoingPaused && screenMaster != null)
            {
                bgTexture.mainTexture = screenMaster.Take();
            }      
            // k is the transition progress. At exactly 1 in Normal the backdrop hides. Below 1 the
            // alpha is 1 - k, so k of 0.25 gives 0.75.
            if (state == GameManager.PauseState.Normal && k == 1)
            {
                bgTexture.gameObject.SetActive(false);
            }

            if (state == GameManager.PauseState.Normal && k != 1)
            {
                bgTexture.gameObject.SetActive(true);
                panel.alpha = 1 - k;
            }

            if (state == GameManager.PauseState.Paused)
            {
                bgTexture.gameObject.SetActive(true);
                panel.alpha = k;
            }

            if (offCamera != null)
            {
                // offCamera renders at all times except when the state is Paused and k is at least
                // 1.
                offCamera.enabled = !(state == GameManager.PauseState.Paused && k >= 1);
            }
        }
    }
}
