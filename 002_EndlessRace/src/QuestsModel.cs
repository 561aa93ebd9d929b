/*
 * Keeps quest progress in PlayerPrefs: one integer holds a bit per quest number, another key holds
 * the current quest level, and changing the level wipes the quest bits. Instance finds or creates
 * the single component, and OnQuestDone reports each SetDone call. Garage quests are marked done
 * from achievement checks made through the view model. UndoneGarageQuestsCount compares the bits
 * with the quest list that a QuestData object holds for the level.
 */
using UnityEngine;
using EndlessRace.Common;

public class QuestsModel : MonoBehaviour {

    private ViewModelCommon viewModelInstance = null;

    /// <summary>
    /// Receives the quest number just marked done; SetDone invokes it on every call, even when that
    /// bit was already set.
    /// </summary>
    public delegate void OnQuestDoneDelegate(int questNum);
    private static QuestsModel _instance;
    public OnQuestDoneDelegate OnQuestDone;

    // QUEST CONSTANTS
    public int MaxQuests = 4;

    #region Unity
    #endregion

    #region Static Quests
    /// <summary>
    /// Lazily cached: the first access searches the scene for an existing component and, only if
    /// none exists, creates a new GameObject carrying one.
    /// </summary>
    public static QuestsModel Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(QuestsModel)) as QuestsModel;
                if (_instance == null) {
                    GameObject go = new GameObject("_QuestsModel");
                    _instance = go.AddComponent<QuestsModel>();
                }
            }
            return _instance; 
        }
    }
    /// <summary>
    /// While no ViewModelCommon is found, each access searches again, so this can return null until
    /// one exists.
    /// </summary>
    public ViewModelCommon ViewModel {
        get {
            if (viewModelInstance == null) {
                viewModelInstance = FindObjectOfType(typeof(ViewModelCommon)) as ViewModelCommon;
            }
            return viewModelInstance;
        }
    }
    private void Start() {
        if (QuestLevel == 0) {
            QuestLevel = QuestLevel + 1;
        }
    }
    /// <summary>
    /// Each quest number maps to a single bit, e.g. quest 3 gives 8; CountDone reads numbers 1 to
    /// MaxQuests, so bit 0 is not read there.
    /// </summary>
    private int QuestToMask(int q) {
        return (1 << q);
    }
    public bool Check(int q) {
        // With quests 1 and 3 done the stored value is 2 + 8 = 10, so Check(3) gives 10 & 8 = 8
        // and returns true.
        return (PlayerPrefs.GetInt("quest") & QuestToMask(q)) > 0;
    }
    public void SetDone(int q) {
        PlayerPrefs.SetInt("quest", PlayerPrefs.GetInt("quest") | QuestToMask(q));
        if (OnQuestDone != null) {
            OnQuestDone(q);
        }
    }
    public void SetToggle(int q) {
        // XOR flips the bit, clearing a finished quest or setting an unfinished one, without
        // raising OnQuestDone.
        PlayerPrefs.SetInt("quest", PlayerPrefs.GetInt("quest") ^ QuestToMask(q));
    }
    public void Reset() {
        PlayerPrefs.SetInt("quest", 0);
    }
    public bool IsAllDone() {
        return MaxQuests == CountDone();
    }
    public int CountDone() {
        int sum = 0;
        for (int i = 1; i <= MaxQuests; ++i) {
            if (Check(i)) {
                ++sum;
            }
        }
        return sum;
    }
    public int CountUndone() {
        return MaxQuests - CountDone();
    }

    public int QuestLevel
    {
        set
        {
            // Values outside 1 to 20 are dropped silently, which keeps QuestLevel - 1 within 0 to
            // 19 when it indexes the per-level quest lists; only a real change of level clears
            // progress.
            if (value < 1 || value > 20)
                return;

            if (QuestLevel != value)
            {
                Reset();
            }

            PlayerPrefs.SetInt("QuestLevel", value);
            PlayerPrefs.Save();
        }

        get
        {
            int value = PlayerPrefs.GetInt("QuestLevel");
            if (value <= 0)
                value = 1;
            return value;
        }
    }

    public int UndoneGarageQuestsCount()
    {
        // A QuestData object must be in the scene, since the result is dereferenced without a
        // check.
        QuestData questData = FindObjectOfType(typeof(QuestData)) as QuestData;
        int result=0;
        // Counts unfinished quests from number 4 down to one above the level's quest count: with 2
        // listed quests it checks 4 and 3, and with 4 or more it checks nothing and returns 0.
        for (int i = 4; i > questData.quests[QuestLevel - 1].Count; --i)
        {
            if (!Check(i))
            {
                ++result;
            }
        }
        return result;
    }

    public void CheckGarageQuestsCompleteness()
    {
        // Only the listed levels tie garage quests to achievements; level 5 needs two achievements
        // for quest 3 and one for quest 4, and any other level changes nothing.
        switch (QuestLevel)
        {
            case 2:
                if(ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_5"))
                {
                    SetDone(4);
                }
                break;
            case 3:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_6"))
                {
                    SetDone(4);
                }
                break;
            case 5:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_11") && ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_12"))
                {
                    SetDone(3);
                }

                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_19"))
                {
                    SetDone(4);
                }
                break;
            case 8:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_20"))
                {
                    SetDone(4);
                }
                break;
            case 11:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_21"))
                {
                    SetDone(4);
                }
                break;
            case 13:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_14"))
                {
                    SetDone(4);
                }
                break;
            case 16:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_3"))
                {
                    SetDone(4);
                }
                break;
            case 18:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_7"))
                {
                    SetDone(4);
                }
                break;
            case 20:
                if (ViewModel.RootCommon.ModelAchievement.IsAchievementAchieved("achv_garage_23"))
                {
                    SetDone(4);
                }
                break;
            default:
                break;
        }
    }

    #endregion
}
