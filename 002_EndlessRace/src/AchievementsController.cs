/*
 * Builds one icon per achievement in EndGameArgs.currentArgs and fades the icons in on the end
 * screen with staggered start times. Start instantiates the item prefab for each achievement name
 * and sets its button sprites to that name. It points EndAchievementDesc at the shared description
 * popup and records a fade in the animations array, with each panel starting at zero alpha. Update
 * advances every fade that has started through Tween.Linear and disables the component once no
 * fade is running.
 */
using UnityEngine;

public class AchievementsController : MonoBehaviour {
    /// <summary>
    /// One linear fade of a panel's alpha from startValue by delta over duration seconds, counted
    /// from startTime.
    /// </summary>
    private struct AnimationDesc {
        public bool active;
        public float startTime;
        public float duration;
        public float startValue;
        public float delta;
        public UIPanel panel;
    }

    public UITable table;
    public GameObject item;
    public EndAchievementController achievementDesc;
    /// <summary>
    /// Sized to the achievement count in Start; an empty array makes the first Update disable the
    /// component.
    /// </summary>
    private AnimationDesc[] animations;
    public float animationTime = 1.0f;
    public float overlap = 0.1f;

    private void Start() {
        float startTime = Time.time;
        int count = (EndGameArgs.currentArgs.achievements != null)
                      ? EndGameArgs.currentArgs.achievements.Length
                      : 0;
        Transform myTransform = transform;
        animations = new AnimationDesc[count];

        float duration = 0.0f;
        if (count > 0) {
            // animationTime is shared out across all icons, so more achievements give each one a
            // shorter fade.
            duration = animationTime / count;
        }

        for (int i = 0; i < animations.Length; i++) {
            GameObject go = Object.Instantiate(item) as GameObject;
            Transform goTransform = go.transform;
            // localScale is reset after reparenting so the parent's scale doesn't change the
            // icon's size.
            goTransform.parent = myTransform;
            goTransform.localScale = Vector3.one;

            UIImageButton button = go.GetComponentInChildren<UIImageButton>();
            if (button != null) {
                // All three button states and the shown sprite use the achievement name, so the
                // icon doesn't change when pressed or hovered.
                button.target.spriteName =
                    button.normalSprite = button.pressedSprite = button.hoverSprite = EndGameArgs.currentArgs.achievements[i];
                button.target.MakePixelPerfect();

                EndAchievementDesc desc = button.GetComponent<EndAchievementDesc>();
                if (desc != null) {
                    desc.desc = achievementDesc;
                    desc.sprite = button.target.spriteName;
                }
            }

            animations[i].active = true;
            // With animationTime 1 and four achievements, duration is 0.25 and starts fall at 0,
            // 0.025, 0.05 and 0.075 seconds, so an overlap below 1 lets the fades overlap.
            animations[i].startTime = startTime + overlap * duration * i;
            animations[i].duration = duration;
            animations[i].startValue = 0.0f;
            animations[i].delta = 1.0f;
            animations[i].panel = go.GetComponent<UIPanel>();
            // Alpha starts at 0 so each icon stays invisible until its own fade begins.
            animations[i].panel.alpha = 0.0f;
        }

        if (count > 0) {
            // Runs after all children are added so the UITable lays out the new icons.
            this.table.Reposition();
        }
    }

    private void Update() {
        float currentTime = Time.time;
        bool anyRunning = false;

        for (int i = 0; i < animations.Length; i++) {
            // Only fades whose start time has passed count as running.
            if (animations[i].active && animations[i].startTime <= currentTime) {
                anyRunning = true;
                float time = currentTime - animations[i].startTime;
                animations[i].panel.alpha = Tween.Apply(Tween.Linear, time, animations[i].startValue, animations[i].delta,
                                                        animations[i].duration);
                // The alpha for this frame is applied before the fade is marked done.
                if (time >= animations[i].duration) {
                    animations[i].active = false;
                }
            }
        }

        if (!anyRunning) {
            // Stops Update once a frame finds no running fade.
            enabled = false;
        }
    }
}
