/*
 * Base for a timed challenge. times holds thresholds, checked in order, whose index picks the
 * place and the entry in rewards; the last threshold is the time limit. The clock starts when the
 * player's countdown raises onGo, and subclasses can add time through AddExtraTime. FixedUpdate
 * ends the run as a failure once time reaches the limit. Complete pays the reward, raises
 * onCompetitionEnd, advances quest progress and the stored place on success, hands an EndData to
 * the player manager and disables the component. Subclasses set competitionType and updateType,
 * and call Complete(true) when their goal is met.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompetitionBase : MonoBehaviour
{
	public struct ClosestRemainTime
	{
		public float time;
		public int   place;
		public ClosestRemainTime(float time, int place)
		{
			this.time = time;
			this.place = place;
		}
	}

	public enum UpdateType
	{
		Default,
		Distance,
		Bonus,
		NearMiss
	}

	public delegate void CompetitionActionDelegate();

	public delegate void OnCompetitionEnd(CompetitionBase competition, bool success, int rewardIndex);

	public delegate void OnCompetitionUpdate(UpdateType type, float current, float target);

	public float[] times;
	public float[] rewards;
	public int[]   map;

	public float   param1     = 0.0F;
	public float   param2     = 0.0F;

	float startTime = 0.0F;
	float extraTime = 0.0F;

	public int index = 0;

	bool isStarted = false;

	public CompetitionType competitionType { get; protected set; }
	public static CompetitionActionDelegate OnCompetitionStartEvent;

	public static event OnCompetitionEnd onCompetitionEnd;

	public float maxDuration { get; private set;}
	public float resultTime { get; private set;}
	
	public float time {
		get {
			// Zero before Go; afterwards, elapsed seconds plus extra time, so added time pushes
			// the run closer to maxDuration.
			return isStarted ? Time.time - startTime + extraTime : 0.0F;
		}
	}
	
	public float remainTime {
		get {
			return (maxDuration - time);
		}
	}

	public ClosestRemainTime closestRemainTime {
		get {
			float time = this.time;
			int i = ChooseRewardIndex(time);
			// Seconds left before the current place is lost; once the time is past every
			// threshold, this is 0.
			return new ClosestRemainTime(i < times.Length ? times[i] - time : 0.0f, i);
		}
	}

	public OnCompetitionUpdate onCompetitionUpdate = null;
	public UpdateType updateType { get; protected set; }

	public virtual void Awake()
	{
		competitionType = CompetitionType.Unknown;
	}

	public virtual void Start()
	{
		// With no thresholds, the run fails at once, pays nothing and never subscribes to the
		// countdown.
		if (times.Length == 0)
		{
			Debug.LogWarning("No times for the competition");
			Complete();
			return;
		}

		Player.countdown.onGo += Go;
	}

	protected void AddExtraTime(float t)
	{
		extraTime += t;
	}

	public void Go()
	{
		startTime = Time.time;
		// The last threshold is the hard limit; times {30, 45, 60} ends the run at 60 seconds.
		maxDuration = times[times.Length - 1];
		isStarted = true;
		if (OnCompetitionStartEvent != null)
		{
			OnCompetitionStartEvent();
		}
	}

	protected virtual void TimeIsUp()
	{
		Complete();
	}

	protected virtual void FixedUpdate()
	{
		if (!isStarted)
			return;
		
		if (time >= maxDuration)
		{
			TimeIsUp();
		}
	}

	protected virtual void Update()
	{
	}

	public struct EndData
	{
		public int index;
		public bool success;
		public int place;
		public int reward;
		public float time;
		public bool nextActive;
	}

	public virtual void Complete(bool success = false, Dictionary<CompetitionResult, int> results = null)
	{
		resultTime = time;
		// A failure uses rewards.Length, which pays nothing and reports place rewards.Length + 1.
		int i = success ? ChooseRewardIndex(resultTime) : rewards.Length;
		float reward = i < rewards.Length ? rewards[i] : 0.0f;
		Player.cash.AddRewardCash((int)reward);

		if (onCompetitionEnd != null)
		{
			onCompetitionEnd(this, success, i);
		}

		EndData data;
		data.index = index;
		data.success = success;
		data.place = i + 1;
		data.reward = (int)reward;
		data.time = resultTime;
		data.nextActive = false;

		if (success)
		{
			Debug.Log("Succeeded in competition (success) in " + resultTime + " with reward " + reward + " (" + i + ")");
			// Quest level only advances when this competition is the current quest level; only
			// then is a Story-mode entry with this index pushed onto GameSceneArgs.
			if (ViewModelGame.Instance.RootGame.ModelQuests.QuestLevel == index)
			{
				ViewModelGame.Instance.RootGame.ModelQuests.QuestLevel++;
				if (ViewModelGame.Instance.RootGame.ModelQuests.QuestLevel > index)
				{
					data.nextActive = true;
					GameSceneArgs.Instance.Push(new GameSceneArgs.Values(GameSceneArgs.RaceModes.Story, index, false));
				}
			}
			ViewModelGame.Instance.RootGame.ModelCompetition.UpdatePlace(index, i + 1);
		}
		else
		{
			Debug.Log("Failed the competition");
		}

		Player.manager.OnEndCometition(data);

		// Disabling stops FixedUpdate, so TimeIsUp cannot fire after completion; subclasses also
		// check enabled before completing.
		enabled = false;
	}

	protected int ChooseRewardIndex(float timeValue)
	{
		// Returns the first threshold the time is below; with times {30, 45, 60}, 40 seconds gives
		// index 1, which is second place.
		for (int i = 0; i < times.Length; ++i)
		{
			if (timeValue < times[i])
				return i;
		}
		return rewards.Length;
	}
}
