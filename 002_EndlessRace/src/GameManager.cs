/*
 * Drives pause transitions and the end of a race. Start subscribes to Player.death's going-dead
 * and dead events and starts a coroutine that runs every frame. When the paused flag changes, the
 * coroutine eases Time.timeScale between scaleNormal and scalePaused over pauseTime real seconds,
 * reports progress through onPause, and passes real elapsed time to the subscribers. The
 * mode-specific end handlers build an EndGameArgs object that survives scene loads, store it in
 * endGameArgs and kill the player if still alive. The death callbacks then call EndGame, which
 * stops the car, reports the score and loads either the end scene or the game scene again.
 */
using System;
using System.Collections;
using UnityEngine;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// GoingPaused and GoingNormal are raised once, with k 0, when a transition starts; Paused or
    /// Normal, chosen by the target state, is raised on every following frame of the ramp with the
    /// eased k.
    /// </summary>
    public enum PauseState
    {
        Normal,
        Paused,
        GoingPaused,
        GoingNormal
    }

    public enum TransitionType
    {
        Default,
        Retry
    }

    public delegate void OnEndGame();

    /// <summary>
    /// k is the eased progress of the current transition, from 0 at its start to 1 once pauseTime
    /// has elapsed.
    /// </summary>
    public delegate void OnPause(PauseState state, float k);

    public delegate void OnRunnerAppeared();


    public TransitionType transitionType;

    public string endObjectName = "EndGameArgs";

    public float scaleNormal = 1.0f;
    public float scalePaused;
    /// <summary>
    /// Measured with realtimeSinceStartup, so the ramp keeps advancing even after timeScale has
    /// been driven down to scalePaused (0 by default).
    /// </summary>
    public float pauseTime = 0.2f;

    /// <summary>
    /// Read every frame by the pause coroutine, so the array itself must be assigned; null entries
    /// are skipped.
    /// </summary>
    public IPauseSubscriber[] subscribers;

    public bool paused { get; private set; }

    private EndGameArgs endGameArgs;
    /// <summary>
    /// Quest results recorded during a free ride are held here, not ended on, until the ride itself
    /// ends; EndGame clears it.
    /// </summary>
    private EndGameArgs freeRideQuestArgs;

    public event OnPause onPause;

    public event OnEndGame onEndGame;

    public event OnRunnerAppeared onRunnerAppeared;

    private void Start()
    {
        paused = false;

        Player.death.onGoingDead += OnGoingDead;
        Player.death.onDead += OnDead;

        StartCoroutine(Pause_Helper());
    }

    public void RunnerAppeared()
    {
        if (onRunnerAppeared != null)
            onRunnerAppeared();
    }

    private IEnumerator Pause_Helper()
    {
        Time.timeScale = scaleNormal;

        // sTime holds the real time the running transition started, and 0 means no transition is
        // running.
        float sFrom = scaleNormal, sTarget = scaleNormal, sTime = 0.0f, lastTime = Time.realtimeSinceStartup;

        // p is the pause state last acted on; comparing paused against it detects a toggle made
        // through Pause.
        bool p = paused;

        while (true)
        {
            var curTime = Time.realtimeSinceStartup;
            var deltaTime = (curTime - lastTime);

            // A toggle is only picked up while no ramp runs, so pausing again mid-ramp waits until
            // the current ramp completes.
            if (paused != p && sTime < float.Epsilon)
            {
                p = paused;

                PauseState state;

                if (p)
                {
                    sFrom = scaleNormal;
                    sTarget = scalePaused;
                    state = PauseState.GoingPaused;
                }
                else
                {
                    sFrom = scalePaused;
                    sTarget = scaleNormal;
                    state = PauseState.GoingNormal;
                }

                if (onPause != null)
                    onPause(state, 0.0f);

                sTime = curTime;

                // Sound is cut or restored at once when the transition starts, not eased along
                // with timeScale.
                PlayerCar.sound.volume = p ? 0.0f : 1.0f;
            }

            if (sTime > float.Epsilon)
            {
                var duration = pauseTime;
                var elapsed = (curTime - sTime);

                // Elapsed is clamped to a 0..1 ratio before easing; e.g. pauseTime 0.2 and 0.1 s
                // elapsed give 0.5, and anything past 0.2 s gives 1 so the final frame lands
                // exactly on sTarget.
                var k = Tween.QuadEaseOut(Mathf.Clamp01(elapsed / duration));

                Time.timeScale = Tween.Apply(k, sFrom, sTarget - sFrom);

                // Resetting sTime ends the ramp and lets the next toggle of paused be detected.
                if (elapsed >= duration)
                {
                    sTime = 0.0f;
                }

                if (onPause != null)
                    onPause(p ? PauseState.Paused : PauseState.Normal, k);
            }

            // update here (timeScale might be changed in the loop)

            for (int i = 0; i < subscribers.Length; ++i)
                if (subscribers[i] != null)
                    subscribers[i].OnPauseUpdate(deltaTime);

            // deltaTime is real time, so subscribers keep receiving updates while the game is
            // paused.
            lastTime = curTime;

            yield return null;
        }
    }

    /// <summary>
    /// Only sets the flag; the coroutine applies the change on its next frame.
    /// </summary>
    public void Pause(bool pause)
    {
        paused = pause;
    }

    /// <summary>
    /// Each call creates a new GameObject kept across scene loads, so the args remain available
    /// after EndGame loads the next scene.
    /// </summary>
    private EndGameArgs PrepareEndGameArgs()
    {
        var g = new GameObject();
        g.name = endObjectName;

        DontDestroyOnLoad(g);

        return g.AddComponent<EndGameArgs>();
    }

    private void OnGoingDead(Death.Type type)
    {
        // 'needs trigger' problem because EndGameArgs isn't set at Pause time
        // need to setup default EndGameArgs

        if (endGameArgs == null)
            OnEndDefault();

        // While paused the game is ended here at once, using whatever args OnEndDefault left in
        // endGameArgs.
        if (paused)
            EndGame(endGameArgs);
    }

    private void OnDead(Death.Type type)
    {
        EndGame(endGameArgs);
    }

    /// <summary>
    /// Chooses how to finish the ride from the current mode; in Default mode nothing happens.
    /// </summary>
    public void OnEndDefault()
    {
        switch (Player.mode.currentMode)
        {
            case GameMode.CurrentMode.FreeRide:
                {
                    QuestManager qm = Player.mode.questManager.GetComponent<QuestManager>();

                    // FinishQuestRide is only called if no quest results are held yet;
                    // OnEndFreeRide then uses freeRideQuestArgs if it is set by that point, or
                    // fresh args otherwise.
                    if (qm != null && freeRideQuestArgs == null)
                    {
                        qm.FinishQuestRide();
                    }

                    OnEndFreeRide();
                }
                break;
            case GameMode.CurrentMode.Competition:
                {
                    CompetitionBase comp = Player.current.GetComponent<CompetitionBase>();
                    // Without a CompetitionBase on the player, for example when competition setup
                    // returned early, the ride is ended as a free ride.
                    if (comp != null)
                        comp.Complete(false);
                    else
                        OnEndFreeRide();
                }
                break;
            case GameMode.CurrentMode.Quest:
                {
                    QuestManager qm = Player.mode.questManager.GetComponent<QuestManager>();

                    if (qm != null)
                        qm.FinishQuestRide();
                }
                break;
        }
    }

    /// <summary>
    /// Stores the args and kills a living player; EndGame then runs from the death callbacks, and
    /// if the player is already dead only the stored args change.
    /// </summary>
    private void OnDefferedEnd(EndGameArgs args)
    {
        endGameArgs = args;

        if (Player.death.type == Death.Type.Alive)
            Player.death.GoDead(false);
    }

    public void OnEndFreeRide()
    {
        if(freeRideQuestArgs != null)
        {
            OnDefferedEnd(freeRideQuestArgs);
        }
        else
        {
            OnDefferedEnd(PrepareEndGameArgs());
        }
    }

    public void OnEndCometition(CompetitionBase.EndData endData)
    {
        var g = PrepareEndGameArgs();
        g.type = EndGameArgs.Type.Competition;

        g.nextActive = endData.nextActive;
        g.compIndex = endData.index;
        g.success = endData.success;
        g.place = endData.place;
        g.reward = endData.reward;
        g.time = endData.time;
        g.level = Player.cash.playerLevel;

        OnDefferedEnd(g);
    }

    /// <summary>
    /// Copies each quest's index in list order; an empty list gives an empty array.
    /// </summary>
    private void CopyQuestIds(out int[] ids, System.Collections.Generic.List<QuestBase> qs)
    {
        ids = new int[qs.Count];

        for (int i = 0; i < qs.Count; ++i)
            ids[i] = qs[i].index;
    }

    /// <summary>
    /// Builds quest results; in free ride they are held in freeRideQuestArgs and the ride goes on,
    /// otherwise the game ends with them.
    /// </summary>
    public void OnEndQuest(QuestManager.EndData endData)
    {
        var g = PrepareEndGameArgs();
        var freerideQuestMode = Player.mode.currentMode == GameMode.CurrentMode.FreeRide;
        g.type = freerideQuestMode ? EndGameArgs.Type.FreeRide : EndGameArgs.Type.Quest;
        g.level = endData.level;
        g.nextActive = endData.nextActive;
        CopyQuestIds(out g.succeeded, endData.succeeded);
        CopyQuestIds(out g.failed, endData.failed);
        CopyQuestIds(out g.todo, endData.todo);

        if (Player.mode.currentMode == GameMode.CurrentMode.FreeRide)
        {
            freeRideQuestArgs = g;
        }
        else
        {
            OnDefferedEnd(g);
        }
    }

    /// <summary>
    /// Clears held quest results, finalises the args with the death type, then stops the player car
    /// before choosing the scene to load.
    /// </summary>
    private void EndGame(EndGameArgs args)
    {
        freeRideQuestArgs = null;
        args.Initialize();
        args.deathType = Player.death.type;

        TrackAIDriverController.IsRunnerOnTrack = false;
        PlayerCar.current.GoPassive();
        PlayerCar.externalController.defaultBrake = 1.0f;
        PlayerCar.dynamics.velo = 0;
        PlayerCar.currentRigidbody.velocity = Vector3.zero;

        string nextScene;

        switch (transitionType)
        {
            // The end scene receives the kept args object and the player car, and onEndGame
            // listeners are told here.
            case TransitionType.Default:
                {
                    DontDestroyOnLoad(PlayerCar.currentObject); // we cant set pos to spawn point if the object has been deleted

                    nextScene = "EndGameScene";

                    if (onEndGame != null)
                        onEndGame();
                }
                break;
            default:
            case TransitionType.Retry:
                {
                    // A retry reloads the game scene and needs no args object; Unity destroys it
                    // after the current frame.
                    DestroyObject(args.gameObject);

                    nextScene = "GameScene";
                }
                break;
        }

        // The score is reported for both transitions.
        PlayerLeaderboardModel.Instance.ReportScore(args.totalPoints);
        LoadingController.LoadLevel(nextScene, true);
    }
}
