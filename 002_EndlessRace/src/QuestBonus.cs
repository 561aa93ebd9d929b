/*
 * Bonus-item quest. It either counts picked items that pass the mask and forbid rules, or requires
 * driving a distance without a forbidden pickup, and it succeeds at the target count or distance.
 * Update gates progress on lane direction each frame. The objective is cast in Initialize, which
 * AddSelfHelper runs before Start.
 */
using UnityEngine;

public class QuestBonus : QuestBase
{
	public delegate void OnQuestBonus(int index, int current, int target);
	public event OnQuestBonus onQuestBonus;
	public delegate void OnRemainQuestDistance(int index, float distance);
	public event OnRemainQuestDistance onRemainQuestDistance;
	
	public ObjectiveBonus objective;
	
	bool conditionsMet = false;
	
	int count = 0;
	
	float lastForbiddenItem = 0;
	
	public override bool Initialize() {
		if (!base.Initialize()) return false;
		objective = (ObjectiveBonus)objectiveReference;
		return true;
	}

	void Start()
	{
		if (!objective.count.HasValue) {
			if (onRemainQuestDistance != null) onRemainQuestDistance(index, (float)objective.distance);
		}
		else {
			if (onQuestBonus != null) onQuestBonus(index, 0, (int)objective.count);
		}
		Player.backpack.onItem += OnItem;
	}
	
	protected override void CleanUp() {
		base.CleanUp();
		Player.backpack.onItem -= OnItem;
	}
	
	public bool IsCount() { return objective.count.HasValue; }
	/// <summary>
	/// Distance counts from the last forbidden pickup. With target 500, a forbidden item at 300 and
	/// the car at 650, current is 350 and 150 remain.
	/// </summary>
	public float CurrentDistance() { return PlayerCar.current.distance - lastForbiddenItem; }
	public float RemainDistance() { return (objective.distance.HasValue) ? ((float)objective.distance - CurrentDistance()) : 0; }
	
	void Update()
	{
		// A null reverse matches either lane direction; otherwise it must equal
		// Player.lane.reverse. Items picked while it does not match are ignored.
		conditionsMet = (objective.reverse == true && Player.lane.reverse == true) || (objective.reverse == false && Player.lane.reverse == false) || (objective.reverse == null);

		State = !conditionsMet ? States.Inactive : States.Active;
		if (onRemainQuestDistance != null) onRemainQuestDistance(index, RemainDistance());
		
		if (objective.distance.HasValue && (objective.distance != null) && (CurrentDistance() >= objective.distance)) Suspend(true);
	}
	
	void OnItem(ItemBase item)
	{
		ItemType type = item.type;
		if (!conditionsMet) return;
		if (objective.mask != null) {
			// The mask is a bit set of item types. With forbid set, a matching item resets the
			// distance start; otherwise a non-matching item does. Either way the item is not
			// counted.
			if (objective.forbid != null && objective.forbid == true && (objective.mask & (int)type) != 0) { lastForbiddenItem = PlayerCar.current.distance; return; }
			if (objective.forbid != true && (objective.mask & (int)type) == 0) { lastForbiddenItem = PlayerCar.current.distance; return; } // Not found
		}
		else {
			if (objective.forbid != null && objective.forbid == true) { lastForbiddenItem = PlayerCar.current.distance; return; }
		}
		count++;
		// Only a count quest reports its count, as in Start.
		if (onQuestBonus != null && objective.count.HasValue) onQuestBonus(index, count, (int)objective.count);
		if (objective.count != null && objective.count != null && count >= objective.count) Suspend(true);
	}
}
