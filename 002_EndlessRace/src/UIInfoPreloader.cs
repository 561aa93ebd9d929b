/*
 * Fills the loading screen's info panel for the scene being loaded. Awake picks the content: when
 * the target is not the garage, the race mode from GameSceneArgs selects competition text, the
 * open story objectives, a free-ride objective or a random hint. Loading the garage always shows a
 * hint. Texts come from localization keys built from the ids, with titles going through
 * Localization and descriptions through UnitsConverter.
 */
using UnityEngine;

public class UIInfoPreloader : MonoBehaviour {
    public GameObject Item1;
    public UILabel Item1Name;
    public UILabel Item1Description;
    public GameObject Item2;
    public UILabel Item2Name;
    public UILabel Item2Description;
    public GameObject Item3;
    public UILabel Item3Name;
    public UILabel Item3Description;
    public GameObject Item4;
    public UILabel Item4Name;
    public UILabel Item4Description;
    public GameObject ItemFree;
    public UILabel ItemFreeInfo;
    public GameObject ItemRandomQuest;
    public UILabel ItemRandomQuestName;
    public UILabel ItemRandomQuestDescription;
    public QuestsModel QuestsModel;

    public int freeRideHintsCount = 7;

    void Awake() {
        // If not from Garage - define current mode and level
        if (LoadingController.targetScene != "GarageScene") {
            GameSceneArgs.Values args = GameSceneArgs.Instance.Get();
            // With no scene arguments nothing is shown, and every panel keeps its scene state.
            if (args != null) {
                switch (args.RaceMode) {
                    case GameSceneArgs.RaceModes.Competition:
                        ShowCompetition(args.Id);
                        break;
                    case GameSceneArgs.RaceModes.Story:
                        // Ids are zero-based while localization keys are one-based, hence the +1;
                        // story Id 0 reads keys such as LN1_2.
                        ShowQuests(args.Id + 1);
                        break;
                    case GameSceneArgs.RaceModes.Freeride:
                        // A completed free-ride objective falls back to a random hint instead of
                        // its objective text.
                        if (args.IsCompleted)
                        {
                            ShowHint();
                        } else {
                            ShowFreeRideQuest(args.Id + 1, args.ObjectiveId + 1);
                        }
                        break;
                    default:
                        // Free
                        ShowHint();
                        break;
                }
            }
        } else {
            ShowHint();
        }
    }

    /// <summary>
    /// Checks objectives 1 to 4 and writes each unfinished one into the next inactive slot,
    /// starting with Item1. For level 2 with objectives 1 and 3 done, objective 2 fills Item1 with
    /// LN2_2 and objective 4 fills Item2; a slot already active is skipped, and once all four slots
    /// are active, further objectives are dropped.
    /// </summary>
    public void ShowQuests(int level) {
        for (int i = 1; i < 5; i++) {
            if (!QuestsModel.Check(i)) {
                if (!Item1.activeSelf) {
                    Item1.SetActive(true);
                    Item1Name.text = Localization.Localize("LN"+level+"_"+i);
                    Item1Description.text = UnitsConverter.instance.LocalizeKey("LSD"+level+"_"+i);
                } else if (!Item2.activeSelf) {
                    Item2.SetActive(true);
                    Item2Name.text = Localization.Localize("LN"+level+"_"+i);
                    Item2Description.text = UnitsConverter.instance.LocalizeKey("LSD"+level+"_"+i);
                } else if (!Item3.activeSelf) {
                    Item3.SetActive(true);
                    Item3Name.text = Localization.Localize("LN"+level+"_"+i);
                    Item3Description.text = UnitsConverter.instance.LocalizeKey("LSD"+level+"_"+i);
                } else if (!Item4.activeSelf) {
                    Item4.SetActive(true);
                    Item4Name.text = Localization.Localize("LN"+level+"_"+i);
                    Item4Description.text = UnitsConverter.instance.LocalizeKey("LSD"+level+"_"+i);
                }
            }
        }
    }

    public void ShowCompetition(int compId) {
        // Competitions use only the fourth slot.
        Item4.SetActive(true);
        Item4Name.text = Localization.Localize("CompName" + compId);
        Item4Description.text = UnitsConverter.instance.LocalizeKey("CompShortDesc" + compId);
    }

    public void ShowFreeRideQuest(int questId, int objectiveId){
        int rand = Random.Range(1, freeRideHintsCount);
        ItemRandomQuest.SetActive(true);
        ItemRandomQuestName.text = Localization.Localize("LN"+questId+"_"+objectiveId);
        ItemRandomQuestDescription.text = UnitsConverter.instance.LocalizeKey("LSD"+questId+"_"+objectiveId);
    }

    public void ShowHint(){
        // Random.Range with integers excludes the maximum, so the default of 7 picks hints FRide1
        // to FRide6.
        int rand = Random.Range(1, freeRideHintsCount);
        ItemFree.SetActive(true);
        ItemFreeInfo.text = Localization.Localize("FRide"+rand);
    }
}
