/*
 * Toggles the shared achievement popup when this icon is clicked: a visible popup starts closing,
 * and a hidden one opens with this icon's sprite name.
 */
using UnityEngine;

public class EndAchievementDesc : MonoBehaviour {
    public EndAchievementController desc;
    public string sprite = string.Empty;

    private void OnClick() {
        if (desc != null) {
            if (desc.gameObject.activeSelf) {
                desc.Close();
            }
            else {
                desc.Open(sprite);
            }
        }
    }
}
