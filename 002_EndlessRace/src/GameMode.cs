/*
 * Sets up the race mode when the scene wakes. Awake reads GameSceneArgs and, if they exist,
 * switches to competition, story quest or free ride by RaceMode; without them it uses the
 * inspector testMode and id. Competition setup loads a Competition record by id, sets day or
 * night, applies camera brightness, adds the matching CompetitionBase component and gives it
 * times, rewards and a terrain segment map. Quest setup adds a level's objectives to the
 * QuestManager, skipping those already done. Free ride may use up one stored magnet and adds the
 * single objective of the player's current event.
 */
using UnityEngine;
using System;


public class GameMode : MonoBehaviour
{
    public enum CurrentMode
    {
        Default,
        Competition,
        Quest,
        FreeRide
    }

    /// <summary>
    /// Used only when no GameSceneArgs exist; None and FreeRide both lead to free ride.
    /// </summary>
    public enum TestMode
    {
        None,
        Competition,
        Quest,
        FreeRide
    }

    /// <summary>
    /// Holds the QuestManager and QuestData components that quest and free-ride setup read.
    /// </summary>
    public GameObject questManager;
    public CurrentMode currentMode;
    public TestMode testMode;
    public bool resetQuestsDone;

    /// <summary>
    /// The prefix plus the competition id forms the define added at the end of setup; e.g. "cmp"
    /// and id 5 give "cmp5".
    /// </summary>
    public string competitionDefinePrefix = "cmp";

    /// <summary>
    /// Used only in test mode, when no scene args were passed.
    /// </summary>
    public int id = 2;
    /// <summary>
    /// When set, quest objectives the quest model already reports as done are not added.
    /// </summary>
    public bool questsOmitDone = true;

    private void Awake()
    {
        GameSceneArgs.Values args = GameSceneArgs.Instance.Get();
        if(args != null)
        {
            switch (args.RaceMode)
            {
                case GameSceneArgs.RaceModes.Competition:
                    {
                        SwitchToCompetition(args.Id);
                        break;
                    }
                case GameSceneArgs.RaceModes.Story:
                    {
                        SwitchToQuest(args.Id);
                        break;
                    }
                case GameSceneArgs.RaceModes.Freeride:
                    {
                        SwitchToFreeride(args.IsNight);
                        break;
                    }
                default:
                    {
                        Debug.LogWarning("Unknown game mode was passed, going freeride");
                        SwitchToFreeride(args.IsNight);
                        break;
                    }
            }

            if (!GameSceneArgs.Instance.IsFirstArg())
                GameSceneArgs.Instance.Set(args);
        }
        else
        {
            switch (testMode)
            {
                case TestMode.Competition:
                    SwitchToCompetition(id);
                    break;
                case TestMode.Quest:
                    SwitchToQuest(id);
                    break;
                case TestMode.FreeRide:
                default:
                    // No night value is passed here, so TrackMode takes its default switch.
                    SwitchToFreeride();
                    break;
            }
        }
    }

    /// <summary>
    /// currentMode is set before the record lookup, so a missing record or unknown type leaves
    /// Competition mode without a CompetitionBase; GameManager.OnEndDefault then ends the ride as a
    /// free ride.
    /// </summary>
    protected void SwitchToCompetition(int id)
    {
        currentMode = CurrentMode.Competition;
        var data = ViewModelGame.Instance.RootCommon.ModelCompetition.QueryRecordByPrimaryKey<Competition>(id);
        if (data == null)
        {
            Debug.LogWarning("Competition data was not found");
            return;
        }

        TrackMode trackmode = gameObject.GetComponent<TrackMode>();
        if (trackmode != null)
            trackmode.Switch(data.IsNight);
        else
            Debug.LogWarning("No track mode component to switch to " + (data.IsNight ? TrackType.Night : TrackType.Day) + " mode");

        ApplyBalance(data);

        CompetitionBase competitionType;

        // An unknown type returns before the component, terrain map or define are set up.
        switch (data.Type)
        {
            case Competition.Types.Distance:
                competitionType = gameObject.AddComponent<CompetitionDistance>();
                break;
            case Competition.Types.Bonus:
                competitionType = gameObject.AddComponent<CompetitionBonus>();
                break;
            case Competition.Types.NearMiss:
                competitionType = gameObject.AddComponent<CompetitionNearMiss>();
                break;
            case Competition.Types.FuelDistance:
                competitionType = gameObject.AddComponent<CompetitionFuelDistance>();
                break;
            case Competition.Types.NoBonus:
                competitionType = gameObject.AddComponent<CompetitionNoBonus>();
                break;
            default:
                Debug.LogWarning("Unidentified competition type");
                return;
        }

        competitionType.index = id;
        competitionType.param1 = data.Param1;
        competitionType.param2 = data.Param2;

        // One entry per finishing place, in order first, second, third.
        competitionType.times = new float[] { data.Time1P, data.Time2P, data.Time3P };
        competitionType.rewards = new float[] { data.Reward1P, data.Reward2P, data.Reward3P };

        // MapSegments is a space-separated list of integers; e.g. "3 1 4" gives the map {3, 1, 4},
        // and any empty or non-numeric token makes int.Parse throw.
        var mapStr = data.MapSegments.Split(' ');
        competitionType.map = new int[mapStr.Length];

        for (int i = 0; i < mapStr.Length; ++i)
        {
            competitionType.map[i] = int.Parse(mapStr[i]);
        }

        InfiniteTerrain terrain = gameObject.GetComponent<InfiniteTerrain>();
        if (terrain == null)
        {
            Debug.LogWarning("No infinite terrain for the competition");
        }
        else
        {
            // The terrain receives the same array instance as the competition component.
            terrain.predefinedSegments = competitionType.map;
        }

        Defines def = gameObject.GetComponent<Defines>();
        if(def != null)
        {
            def.current.Add(competitionDefinePrefix + id);
        }
    }

    /// <summary>
    /// id indexes QuestData.quests, and m.level is set before the data is checked; balance is read
    /// from Competition record id + 1 in RootGame, so quest 0 uses record 1.
    /// </summary>
    protected void SwitchToQuest(int id)
    {
        currentMode = CurrentMode.Quest;

        if (questManager == null)
        {
            Debug.LogError("Quest manager was not specified");
            return;
        }

        QuestManager m = questManager.GetComponent<QuestManager>();

        if (m == null)
        {
            Debug.LogError("Quest manager component not present");
            return;
        }

        m.level = id;

        QuestData qd = questManager.GetComponent<QuestData>();

        // An id past the end of the quest list stops setup with no objectives added.
        if(qd == null || qd.quests == null || id >= qd.quests.Length)
        {
            Debug.LogError("No quest data");
            return;
        }

        var q = qd.quests[id];

        TrackMode trackmode = gameObject.GetComponent<TrackMode>();
        if (trackmode != null)
            trackmode.Switch(q.type == TrackType.Night);
        else
            Debug.LogWarning("No track mode component to switch to " + q.type + " mode");

        // Injecting game balance

        ApplyBalance(ViewModelGame.Instance.RootGame.ModelCompetition.QueryRecordByPrimaryKey<Competition>(id + 1));

        if (resetQuestsDone)
            ViewModelGame.Instance.RootGame.ModelQuests.Reset();

        // Objective i is checked against quest model key i + 1, and keeps index i, so skipped or
        // null objectives leave gaps in the numbering.
        for (int i = 0; i < q.objectives.Length; i++)
        {
            if (q.objectives[i] == null || 
                questsOmitDone && ViewModelGame.Instance.RootGame.ModelQuests.Check(i+1))
                continue;

            // AddSelf is given the quest manager object, and only a non-null result is numbered
            // and registered.
            var obj = q.objectives[i].AddSelf(questManager);
            if (m != null && obj != null)
            {
                obj.index = i;
                m.Add(obj);
            }
        }
    }

    /// <summary>
    /// A null night lets TrackMode choose its default; one stored magnet is spent when magnets are
    /// enabled and the count is positive, e.g. 3 becomes 2 and the backpack gets the magnet.
    /// </summary>
    protected void SwitchToFreeride(bool? night = null)
    {
        currentMode = CurrentMode.FreeRide;

        Backpack bagPack = gameObject.GetComponent<Backpack>();

        if (bagPack != null)
        {
            int magnetCount = ViewModelGame.Instance.RootGame.ModelSettings.MagnetCount;
            var isMagnet = ViewModelGame.Instance.RootGame.ModelSettings.IsMagnet;

            if (isMagnet && magnetCount > 0)
            {
                ViewModelGame.Instance.RootGame.ModelSettings.MagnetCount = magnetCount - 1;
                bagPack.magnet = true;
            }
            else
            {
                bagPack.magnet = false;
            }
        }

        // initialize track mode

        TrackMode trackmode = gameObject.GetComponent<TrackMode>();
        if (trackmode != null)
        {
            if (night != null)
                trackmode.Switch((bool)night);
            else
                trackmode.DefaultSwitch();
        }

        // initialize quests ride

        if (questManager == null)
        {
            Debug.LogError("Quest manager was not specified");
            return;
        }

        QuestManager m = questManager.GetComponent<QuestManager>();

        if (m == null)
        {
            Debug.LogError("Quest manager component not present");
            return;
        }

        QuestData qd = questManager.GetComponent<QuestData>();

        if (qd == null || qd.quests == null)
        {
            Debug.LogError("No quest data");
            return;
        }

        // quest selection logic

        var modPlayerEvents = ViewModelGame.Instance.RootCommon.ModelPlayerEvents;
        // The events are loaded before the current event is read; a completed event means no
        // objective is added to this ride.
        modPlayerEvents.Load();
        var curEvent = modPlayerEvents.GetCurrentEvent();

        if (curEvent.IsCompleted)
        {
            return;
        }

        m.level = curEvent.QuestId;

        Quest quest = qd.quests[curEvent.QuestId];
        QuestObjective objective = quest.objectives[curEvent.ObjectiveId];

        if (objective != null)
        {
            var obj = objective.AddSelf(questManager);
            if (obj != null)
            {
                // The objective's reward is replaced by the event's quantity.
                obj.index = curEvent.ObjectiveId;
                obj.reward = curEvent.Quantity;
                m.Add(obj);
            }
        }
    }

    /// <summary>
    /// A null record leaves the camera unchanged; otherwise the record's color mask becomes the
    /// main camera's default brightness as an RGBA vector.
    /// </summary>
    private void ApplyBalance(Competition comp)
    {
        if (comp != null)
        {
            var cameraInterface = Camera.main.GetComponent<CameraInterface>();
            cameraInterface.brightnesDef = new Vector4(comp.ColorMaskR,
                comp.ColorMaskG,
                comp.ColorMaskB,
                comp.ColorMaskA);
        }
    }
}
