/*
 * Counts near misses reported by the player, reports progress every frame, and succeeds when the
 * count reaches param1.
 */
using UnityEngine;

public class CompetitionNearMiss : CompetitionBase
{
	public int targetCount = 0;
	int currentCount = 0;

	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
		targetCount = (int)param1;

		competitionType = CompetitionType.NearMiss;
		updateType = UpdateType.NearMiss;

		Player.nearMiss.onNearMiss += OnNearMiss;
	}

	protected override void Update()
	{
		base.Update();
		
		if (onCompetitionUpdate != null)
		{
			onCompetitionUpdate(updateType, currentCount, targetCount);
		}
	}

	void OnNearMiss(GameObject car)
	{
		currentCount++;

		// Because this is a greater-or-equal test, a target of 0 or less completes on the first
		// near miss.
		if (currentCount >= targetCount) {
			Complete(true);
		}
	}
}
