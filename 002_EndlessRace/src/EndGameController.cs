/*
 * Drives the end-of-race result window. OnWindowCreate reads EndGameArgs.currentArgs to wire the
 * Next and Restart buttons, fill competition times and fill quest rows, and Start staggers the
 * start times of the score rows. Update then plays a fixed sequence: the rows count up, then
 * total, then the busted panel fades in and total2 counts if total2.delta is negative, and then
 * the script disables itself. QuestEndGameController and SpecificEndGameController are simpler
 * windows whose Next button closes them.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class EndGameController : WindowObject
{
    /// <summary>
    /// Start hides the parent of the last entry unless the game is a Competition, and of the one
    /// before it unless the game is Heles, so the list needs at least two entries.
    /// </summary>
    public ValueAnimation[] list;
    public ValueAnimation total;
    public ValueAnimation total2;
    public AchievementsController achieves;
    public UIPanel bustedPanel;

    /// <summary>
    /// Pauses in seconds between Update stages: timeAfterList comes after the rows finish, and
    /// timeAfterTotal comes after total finishes and before the busted stage.
    /// </summary>
    public float timeAfterList = 0.5f;
    public float timeTotal = 0.25f;
    public float timeAfterTotal = 0.3f;

    public float timePerAchievementList = 1.0f;
    public float achievementOverlap = 0.1f;
    public float bustedDuration = 0.25f;

    /// <summary>
    /// Time.time stamps of stage boundaries. A value below float.Epsilon means the stage has not
    /// been reached, so each one is set only on the first frame its condition holds.
    /// </summary>
    private float listEnded;
    private float totalUpEnded;
    private float bustedEnded;
    private float bustedStarted;

    public QuestData gameQuestData;
    public QuestsModel questModel;
    public TopController tops;
    public LabelsTable freeItems;
    public LabelsTable compItems;
    public EndQuestItem[] questItems;
    public UIOnClick nextButton;
    public UIOnClick restartButton;
    public GameObject restartGrayedButton;

    /// <summary>
    /// Makes the full-screen ad request happen once. It is reset in both OnWindowCreate and Start.
    /// </summary>
    private bool _isFullScreenADShown;

    public override void OnWindowCreate(Window wnd)
    {
        base.OnWindowCreate(wnd);
        if (nextButton != null) nextButton.onClick += OnNextButton;
        if (restartButton != null)
        {
            // A quest result with nothing left to do shows the grayed restart button instead, and
            // the Restart handler is not attached.
            if (EndGameArgs.currentArgs.type == EndGameArgs.Type.Quest && EndGameArgs.currentArgs.todo.Length == 0)
            {
                restartButton.gameObject.SetActive(false);
                if (restartGrayedButton != null)
                {
                    restartGrayedButton.SetActive(true);
                }
            }
            else
            {
                restartButton.onClick += OnRestartButton;
            }
        }
        if (freeItems != null && freeItems.labels != null && freeItems.labels.Length > 0 && tops != null)
        {
            freeItems.gameObject.SetActive(false);
        }
        if (compItems != null && compItems.labels != null && compItems.labels.Length > 0 && tops != null)
        {
            if (EndGameArgs.currentArgs.type == EndGameArgs.Type.Competition)
            {
                for (int i = 0; i < compItems.labels.Length; i++)
                {
                    // The result for competition compIndex - 1 and slot i is truncated to whole
                    // seconds and shown as m:ss. For example, 125 shows as 2:05. Minutes excludes
                    // hours, so 3725 also shows as 2:05.
                    System.TimeSpan ts = new System.TimeSpan(0, 0, (int)tops.GetCompResult(EndGameArgs.currentArgs.compIndex - 1, i));
                    compItems.labels[i].text = String.Format("{0:0}:{1:00}", ts.Minutes, ts.Seconds);
                }
            }
            else
            {
                compItems.gameObject.SetActive(false);
            }
        }
        if (questItems != null && questItems.Length > 0)
        {
            switch (EndGameArgs.currentArgs.type)
            {
                case EndGameArgs.Type.Quest:
                case EndGameArgs.Type.Heles:
                    // Set current quests stats
                    {
                        int level = EndGameArgs.currentArgs.level;
                        int j = 0;
                        for (int i = 0; j < questItems.Length && i < EndGameArgs.currentArgs.succeeded.Length; i++)
                        {
                            questItems[j++].Set(level, EndGameArgs.currentArgs.succeeded[i] + 1, true);
                        }
                        for (int i = 0; j < questItems.Length && i < EndGameArgs.currentArgs.failed.Length; i++)
                        {
                            questItems[j++].Set(level, EndGameArgs.currentArgs.failed[i] + 1, false);
                        }
                        for (int i = 0; j < questItems.Length && i < EndGameArgs.currentArgs.todo.Length; i++)
                        {
                            questItems[j++].Set(level, EndGameArgs.currentArgs.todo[i] + 1, false);
                        }
                        if (EndGameArgs.currentArgs.type != EndGameArgs.Type.Heles && gameQuestData != null && questModel != null)
                        {
                            // quests is indexed by level - 1, so level is 1-based. The loop counts
                            // down from 4 while the number is above quest.Count, and each number
                            // questModel.Check rejects adds a failed row. For example, Count 2
                            // checks 4 and then 3.
                            var quest = gameQuestData.quests[level - 1];
                            for (int i = 4; j < questItems.Length && i > quest.Count; i--)
                            {
                                if (!questModel.Check(i))
                                {
                                    questItems[j++].Set(level, i, false);
                                }
                            }
                        }
                    }
                    break;
                default:
                    // Every game type except Quest and Heles shows no quest rows.
                    for (int j = 0; j < questItems.Length; j++)
                    {
                        questItems[j].Hide();
                    }
                    break;
            }
        }

        _isFullScreenADShown = false;
    }

    public override void OnWindowDestroy(Window wnd)
    {
        base.OnWindowDestroy(wnd);
        if (nextButton != null) nextButton.onClick -= OnNextButton;
    }

    void OnNextButton()
    {
        wndManager.DestroyWindow(window);
    }

    void OnRestartButton()
    {
        // Calls CollapseToPrevious on the scene args before reloading GameScene through
        // LoadingController.
        GameSceneArgs.Instance.CollapseToPrevious();
        LoadingController.LoadLevel("GameScene", false);
    }

    protected override void Start()
    {
        base.Start();
        if (EndGameArgs.currentArgs.type != EndGameArgs.Type.Competition)
        {
            list[list.Length - 1].transform.parent.gameObject.SetActive(false);
        }
        if (EndGameArgs.currentArgs.type != EndGameArgs.Type.Heles)
        {
            list[list.Length - 2].transform.parent.gameObject.SetActive(false);
        }
        // Setup ValueAnimations
        float time = Time.time;
        // Each row starts overlap times duration seconds after the row before it. For example,
        // rows of duration 2 with overlap 0.5 start at 0, 1 and 2 seconds from now. Hidden rows
        // get start times too.
        for (int i = 0; i < list.Length; i++)
        {
            list[i].startTime = time;
            time += list[i].overlap * list[i].duration;
        }
        _isFullScreenADShown = false;
    }

    private void Update()
    {
        float time = Time.time;
        var anyWorking = false;
        // The list
        for (int i = 0; i < list.Length; i++)
        {
            // A row counts as working only between its start time and the moment it disables
            // itself. Rows that are waiting to start do not keep anyWorking true.
            if (list[i].enabled && list[i].startTime <= time)
            {
                anyWorking = true;
                // Check AchievementsController state
                if (list[i].type == ValueAnimation.Type.AchievementsCash && achieves != null && !achieves.enabled)
                {
                    // It means that we can start to activate achievements
                    achieves.enabled = true;
                }
                // Apply animation
                var timeFromStart = time - list[i].startTime;
                // Interpolates linearly from startValue by delta over duration. The cast to int
                // makes the label show whole numbers.
                list[i].label.text = ((int)Tween.Apply(Tween.Linear, timeFromStart, list[i].startValue, list[i].delta, list[i].duration)).ToString();
                // Disable itself if it worked long enough
                if (timeFromStart >= list[i].duration)
                {
                    list[i].enabled = false;
                }
            }
        }
        // Stamped on the first frame with no row working. Total cannot start before this.
        if (!anyWorking && listEnded < float.Epsilon)
        {
            listEnded = time;
        }
        // Count total
        if (listEnded > float.Epsilon && total.enabled && time - listEnded > timeAfterList)
        {
            // Total's start is stamped on the first frame that is more than timeAfterList seconds
            // past the end of the list.
            if (total.startTime < float.Epsilon)
            {
                total.startTime = time;
            }
            var timeFromStart = time - total.startTime;
            total.label.text = ((int)Tween.Apply(Tween.Linear, timeFromStart, total.startValue, total.delta, total.duration)).ToString();
            if (timeFromStart >= total.duration)
            {
                total.enabled = false;
                totalUpEnded = time;
            }
        }
        // Count busted
        if (totalUpEnded > float.Epsilon && time - totalUpEnded > timeAfterTotal && bustedEnded < float.Epsilon)
        {
            if (bustedStarted < float.Epsilon)
            {
                // A non-negative total2.delta ends the sequence here, so the busted panel and
                // total2 never run.
                if (total2.delta >= 0)
                {
                    enabled = false;
                    return;
                }
                bustedPanel.enabled = true;
                bustedStarted = time;
            }
            var timeFromStart = time - bustedStarted;
            // Fades the busted panel from alpha 0 to 1 over bustedDuration with quadratic easing.
            // bustedEnded then lets total2 begin.
            bustedPanel.alpha = Tween.Apply(Tween.QuadEaseInOut, timeFromStart, 0f, 1f, bustedDuration);
            if (timeFromStart >= bustedDuration)
            {
                bustedEnded = time;
            }
        }
        if (bustedEnded > float.Epsilon && total2.enabled)
        {
            if (total2.startTime < float.Epsilon)
            {
                // Time.time is the same value as time within this frame.
                total2.startTime = Time.time;
            }
            var timeFromStart = time - total2.startTime;
            total2.label.text = ((int)Tween.Apply(Tween.Linear, timeFromStart, total2.startValue, total2.delta, total2.duration)).ToString();
            if (timeFromStart >= total2.duration)
            {
                total2.enabled = false;
                // Disablin of me is this script
                enabled = false;
            }
        }

        // Requested on the first Update. If ChartboostController.Instance is null, it is tried
        // again every frame while the script stays enabled.
        if (!_isFullScreenADShown && ChartboostController.Instance != null)
        {
            ChartboostController.Instance.ShowFullScreenAD();
            _isFullScreenADShown = true;
        }
    }

    System.Collections.IEnumerator ShowAD()
    {
        // WaitForSeconds uses scaled time, so the wait stretches if timeScale is lowered.
        yield return new WaitForSeconds(1f);
        
        ChartboostController.Instance.ShowFullScreenAD();
    }

    void OnDisable()
    {
    }
}

/// <summary>
/// Shows the current competition's localized name and icon, both keyed from GameSceneArgs.
/// </summary>
public class QuestEndGameController : SpecificEndGameController
{
    public UILabel competitionName;
    public UISprite competitionIcon;

    public override void OnWindowCreate(Window wnd)
    {
        base.OnWindowCreate(wnd);
        var id = string.Empty;
        var value = GameSceneArgs.Instance.Get();
        if (value != null)
        {
            id = value.Id.ToString();    
        }

        // The key is CompName followed by the Id, so Id 3 gives CompName3. If GameSceneArgs
        // returns null, the key is plain CompName.
        var res = "CompName" + id;
        if (competitionName != null)
        {
            competitionName.text = Localization.Localize(res);
        }
        if (competitionIcon != null)
        {
            competitionIcon.spriteName = res;
        }
    }
}

/// <summary>
/// An end-game window whose Next button only closes it. The handler is attached on create and
/// removed on destroy, so it does not outlive the window.
/// </summary>
public class SpecificEndGameController : WindowObject
{
    public UIOnClick nextButton;

    public override void OnWindowCreate(Window wnd)
    {
        base.OnWindowCreate(wnd);
        if (nextButton != null) nextButton.onClick += OnNextClick;
    }
    
    public override void OnWindowDestroy(Window wnd)
    {
        base.OnWindowDestroy(wnd);
        if (nextButton != null) nextButton.onClick -= OnNextClick;
    }

    void OnNextClick()
    {
        wndManager.DestroyWindow(window);
    }
}
