/*
 * Tracks a race's active quests and sorts each into a succeeded or failed list when the quest
 * raises its suspend callback. Once no quests remain and at least one has succeeded, it ends the
 * ride. Add subscribes OnSuspend to each quest, and OnSuspend may then call FinishQuestRide.
 * FinishQuestRide either grants the free-ride event reward or marks the won quests done. It then
 * builds an EndData snapshot and passes it to Player.manager.OnEndQuest.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestManager : MonoBehaviour
{
	public int level;

    public EndlessRace.Common.ViewModelCommon ViewModel;

    public struct EndData {
        public List<QuestBase> succeeded;
        public List<QuestBase> failed;
        public List<QuestBase> todo;
        public bool nextActive;
        public int level;
    }

    List<QuestBase> quests = new List<QuestBase>();
	List<QuestBase> succeeded = new List<QuestBase>();
	List<QuestBase> failed = new List<QuestBase>();

    public event QuestActionDelegate OnQuestAddEvent;
    public event QuestActionDelegate OnQuestAccomplishedEvent;

    void Start () {
        // A view model assigned in the scene is kept, and the lookup runs only when none was set.
        if (this.ViewModel == null) {
            this.ViewModel = FindObjectOfType(typeof (EndlessRace.Common.ViewModelCommon)) as EndlessRace.Common.ViewModelCommon;
        }
    }

    public void Add(QuestBase q)
    {
        quests.Add(q);
        q.onSuspend += OnSuspend;
        if (this.OnQuestAddEvent != null) {
            this.OnQuestAddEvent(q);
        }
    }

    public void OnSuspend(QuestBase q)
    {
        quests.Remove(q);
        if (q.isAccomplished)
        {
            succeeded.Add(q);
            if (this.OnQuestAccomplishedEvent != null) {
                this.OnQuestAccomplishedEvent(q);
            }
        }
        else
            failed.Add(q);

        // If every quest failed, this never finishes the ride; for example, two failed quests
        // leave quests empty but succeeded at 0.
        if (quests.Count == 0 && succeeded.Count > 0)
            FinishQuestRide();
    }


	/// <summary>
	/// Main final status for quest ride
    /// The unlock apparel for victory
	/// </summary>
    public void FinishQuestRide()
    {
        bool randomMode = Player.mode.currentMode == GameMode.CurrentMode.FreeRide;
        if (randomMode)
            RandomQuestDone();
        else
            Done();

        EndData data;
        data.succeeded = succeeded;
        data.failed = failed;
        // EndData holds references to this manager's lists rather than copies.
        data.todo = quests;
        // The reported level is one past this manager's level, so level 3 reports 4.
        data.level = this.level + 1;
        // This runs after Done() has called SetDone for this ride's successes.
        if (!randomMode && (ViewModel.RootCommon.ModelQuests.IsAllDone()) == true) {
            data.nextActive = true;
            GameSceneArgs.Instance.Push(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Competition, ViewModel.RootCommon.ModelQuests.QuestLevel, false));
        } else {
            data.nextActive = false;
        }

        Player.manager.OnEndQuest(data);
    }

    void RandomQuestDone() {
        // The event reward is granted only for a flawless ride, with nothing failed and nothing
        // still pending.
        if (succeeded.Count > 0 && quests.Count == 0 && failed.Count == 0) {
            var todayEvent = ViewModelGame.Instance.RootCommon.ModelPlayerEvents.GetCurrentEvent();
            todayEvent.IsCompleted = true;
            // Other reward types still mark the event completed and save it, but grant nothing.
            switch (todayEvent.Reward) {
                case PlayerEventsModel.RewardType.Recovery:
                    ViewModelGame.Instance.RootCommon.ModelSettings.RecoveryCount += todayEvent.Quantity;
                    break;
                case PlayerEventsModel.RewardType.LotteryBox:
                    ViewModelGame.Instance.RootCommon.ModelSettings.LotteryCount += todayEvent.Quantity;
                    break;
                default:
                    break;
            }
            ViewModelGame.Instance.RootCommon.ModelPlayerEvents.Save();
            // Stores the event's quest, objective, completion flag and night setting as free-ride
            // scene arguments.
            GameSceneArgs.Instance.Set(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Freeride, todayEvent.QuestId, todayEvent.ObjectiveId, todayEvent.IsCompleted, Player.trackMode.night));
        }
    }

    void Done() {
        if (succeeded.Count > 0 || failed.Count > 0)
            Debug.LogWarning("All quests suspended, " + succeeded.Count + " succeeded, " + failed.Count + " failed");

        // Unlock new apparels for victory on this quest
        // Quest index + 1 (beginning at 0)
        foreach (var quest in succeeded) {
            ViewModel.RootCommon.ModelQuests.SetDone(quest.index + 1);
        }
    }
}
