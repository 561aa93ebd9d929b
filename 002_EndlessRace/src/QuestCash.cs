/*
 * Cash quest: on every Player.cash points update it reports the total against the target and
 * succeeds once the total reaches it. CleanUp removes the handler.
 */
using UnityEngine;

public class QuestCash : QuestBase
{
	public delegate void OnQuestCash(int index, int current, int target);
	public event OnQuestCash onQuestCash;

	public ObjectiveCash objective;
	
	void Start()
	{
		objective = (ObjectiveCash)objectiveReference;
		Player.cash.onPoints += OnPoints;
		if (onQuestCash != null) onQuestCash(index, 0, (int)objective.cash);
	}
	
	protected override void CleanUp()
	{
		Player.cash.onPoints -= OnPoints;
	}
	
	void OnPoints(Cash cash)
	{
		int points = Player.cash.points;
		bool isComplete = objective.cash.HasValue && points >= objective.cash.Value;
		if (onQuestCash != null) onQuestCash(index, points, (int)objective.cash);
		if (isComplete) Suspend(true);
	}
}
