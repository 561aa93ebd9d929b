/*
 * Shows a set of objects for a given duration and blinks them during the last FlickDuration
 * seconds, with the blinking speeding up toward the end. Animate starts a run and activates this
 * GameObject, and Update deactivates it once no run is active.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{
    bool blinking;
    public GameObject[] BlinkingObjects;

    private float startTime;
    private float duration;

    public float FlickDuration = 2f;
    public float Frequency = 0.3f;
    public float FrequencyAttenuation = 0.18f;

    void Update()
    {
        // A startTime above zero marks a running animation. It is cleared to zero when the run
        // ends, so the next Update hides this object.
        if (startTime > float.Epsilon)
        {
            var timeFromStart = Time.time - startTime;
            var timeToEnd = duration - timeFromStart;

            bool active = true;

            if (timeToEnd <= 0)
            {
                active = false;
                startTime = 0;
            }
            else if (timeToEnd < FlickDuration)
            {
                // The blink period is Frequency times e raised to minus FrequencyAttenuation times
                // the time spent blinking. With the defaults it is 0.3 s when blinking begins 2 s
                // before the end and about 0.21 s at the end. The objects are visible when floor
                // of timeToEnd over the period is even.
                active = Mathf.FloorToInt(timeToEnd / (Frequency * Mathf.Exp(-FrequencyAttenuation * (FlickDuration - timeToEnd)))) % 2 == 0;
            }
            for (int i = 0; i < BlinkingObjects.Length; i++)
            {
                BlinkingObjects[i].SetActive(active);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void Animate(float duration)
    {
        this.duration = duration;
        startTime = Time.time;
        gameObject.SetActive(true);
    }
}
