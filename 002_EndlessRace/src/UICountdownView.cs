/*
 * Shows one sprite per step of Player.countdown: step n activates CounterSprites[n-1] and hides
 * the previous sprite, and the sprite of the final step is hidden again after one step length.
 */
using UnityEngine;

public class UICountdownView : MonoBehaviour
{
    public GameObject[] CounterSprites;

    private float TimeDelayBeforeHideRunSprite;

    void Start()
    {
        Player.countdown.onStep += OnCountDownStep;
        TimeDelayBeforeHideRunSprite = Player.countdown.stepLength;
    }

    void OnCountDownStep(int step)
    {
        if (CounterSprites.Length > 0)
        {
            // Steps are 1-based: step 1 shows index 0 with nothing to hide, step 3 shows index 2
            // and hides index 1.
            int spriteIndex = step - 1;
            if (spriteIndex > 0)
                CounterSprites[spriteIndex - 1].SetActive(false);

            CounterSprites[spriteIndex].SetActive(true);

            // The last step equals the array length, e.g. step 4 with four sprites hides index 3
            // after stepLength seconds.
            if (CounterSprites.Length == step)
            {
                StartCoroutine(HideLastRunSprite(spriteIndex));
            }
        }
        else
            Debug.Log("Set countdown sprites in " + this);

    }


    System.Collections.IEnumerator HideLastRunSprite(int step)
    {
		yield return new WaitForSeconds(TimeDelayBeforeHideRunSprite);
        CounterSprites[step].SetActive(false);
    }
}
