/*
 * Shows busted progress. Each onBusted step activates its stage sprite and the progress panel, and
 * step 0 or a revive hides them all.
 */
using UnityEngine;

public class UIBustedView : MonoBehaviour
{
    public GameObject[] BustedSpriteStages;
    public GameObject BustedProgressPanel;

    private void Start()
    {
        Player.busted.onBusted += OnBusted;
        Player.death.onRevive += DeactivateBustedSprites;
    }

	private void OnBusted(int reportedStep, bool busted, bool bustedMoney)
	{
        // Steps past the last sprite index are ignored. With 4 sprites, step 4 returns here.
        // Sprite 0 is never shown because step 0 clears instead.
        if (reportedStep > BustedSpriteStages.Length - 1) return;

	    if(reportedStep == 0)
	    {
            DeactivateBustedSprites();
        }
        else
	    {
            if (BustedSpriteStages.Length > 0 && BustedProgressPanel != null && reportedStep > 0)
            {
                BustedProgressPanel.SetActive(true);
                // Earlier stages stay active, so sprites build up until step 0 or a revive clears
                // them.
                BustedSpriteStages[reportedStep].SetActive(true);
            }
            else
            {
                Debug.Log("Set busted sprites stages");
            }
	    }
	}

    void DeactivateBustedSprites()
    {
        foreach(var sprite in BustedSpriteStages)
        {
            sprite.SetActive(false);
        }
        BustedProgressPanel.SetActive(false);
    }
}
