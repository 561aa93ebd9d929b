/*
 * Shows the player's HP on a slider rounded down to steps and fades the panel out after each
 * change. It stays fully visible if keepVisible is set, HP is below limit, or timeToShow is zero.
 * The onHPChange handler records when HP changed, and Update turns that time into panel alpha.
 */
using UnityEngine;

public class HPBarController : MonoBehaviour
{
    public bool showAtStart = false;
    public float timeToShow = 3f;
    public UIPanel panel;
    public UISlider slider;
    public float timeToFade = 1f;

    public float limit = 0.3f;
    public float steps = 20f;

    private bool underLimit = false;
    private bool atStart = true;

    private float lastSet = 0;
    public bool keepVisible = true;

    private void Start()
    {
        Player.damage.onHPChange += delegate(float hp, float maxHP) { UpdateSlider(hp / maxHP); };
        UpdateSlider(Player.damage.hp / Player.damage.maxHP);
    }

    void UpdateSlider(float x)
    {
        // Rounds down to a multiple of 1/steps. With 20 steps, 0.47 shows as 0.45.
        slider.sliderValue = Mathf.Floor(x * steps) / steps;
        underLimit = x < limit;
        if (atStart && !showAtStart)
        {
            // Before the first Update, unless showAtStart is set, lastSet is moved back far enough
            // that the bar starts fully faded.
            lastSet = -(timeToShow + timeToFade);
        }
        else
        {
            lastSet = Time.time;
        }
    }

    private void Update()
    {
        atStart = false;

        if (keepVisible || underLimit || timeToShow == 0)
        {
            panel.alpha = 1f;
        }
        else
        {
            var timeFromLastSet = Time.time - lastSet;
            if (timeFromLastSet < timeToShow)
            {
                panel.alpha = 1f;
            }
            else if (timeFromLastSet < timeToShow + timeToFade)
            {
                // Linear fade over timeToFade. With the defaults, alpha is 0.5 at 3.5 s after a
                // change.
                panel.alpha = 1f - (timeFromLastSet - timeToShow) / timeToFade;
            }
            else
            {
                panel.alpha = 0f;
            }
        }
    }
}
