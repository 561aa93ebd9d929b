/*
 * Jump quest: each finished jump (status false) counts toward the target if it meets the length,
 * or always when no length is set.
 */
using UnityEngine;

public class QuestJump : QuestBase
{
	public ObjectiveJump objective;
	
	private int count = 0;
	
	void Start()
	{
		objective = (ObjectiveJump)objectiveReference;
		Player.jump.onJump += OnJump;
	}

	protected override void CleanUp()
	{
		base.CleanUp();
		Player.jump.onJump -= OnJump;
	}

	void OnJump(bool status)
	{
		if (objective.count != null && !status) {
			if (objective.length == null || Player.jump.lastLength >= objective.length) count++;
			if (count >= objective.count) Suspend(true);
		}
	}
}
