/*
 * Fills one quest row on the end screen from a level and quest number, then shows it; Hide
 * deactivates the row.
 */
using UnityEngine;

public class EndQuestItem : MonoBehaviour
{
    public UILabel questName;
    public UILabel questDesc;
    public GameObject backAccomplished;
    public GameObject backInactive;

    public void Set(int level, int quest, bool done)
    {
        if (questName != null)
        {
            // Level 2, quest 3 gives the name key "LN2_3" and the description key "L2_3".
            questName.text = Localization.Localize("LN" + level + "_" + quest);
        }
        if (questDesc != null)
        {
            // The description goes through UnitsConverter instead of Localization directly.
            questDesc.text = UnitsConverter.instance.LocalizeKey("L" + level + "_" + quest);
        }

        // Set only switches a background on and never switches one off.
        if (done)
        {
            if (backAccomplished != null)
            {
                backAccomplished.SetActive(true);
            }
        }
        else if (backInactive != null)
        {
            backInactive.SetActive(true);
        }
        
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
