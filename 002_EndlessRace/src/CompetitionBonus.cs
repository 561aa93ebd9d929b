/*
 * Counts items the player picks up and succeeds when the count reaches a target. param1 gives the
 * item type and param2 the target count; when that type is a cash item, any cash item counts.
 */
using UnityEngine;

public class CompetitionBonus : CompetitionBase
{
	public ItemType type;
	bool typeCash = false;
	public int targetCount = 0;
	int currentCount = 0;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		
		Debug.Log("CompetitionBonus");
		
		type = (ItemType)(int)param1;
		targetCount = (int)param2;
		typeCash = ItemBase.IsCashItem(type);
		
		if (typeCash) {
			competitionType = CompetitionType.BonusCash;
		} else {
			competitionType = CompetitionType.Bonus;
		}
		
		updateType = UpdateType.Bonus;

		Player.backpack.onItem += OnItem;
	}

	protected override void Update()
	{
		base.Update();
		
		if (onCompetitionUpdate != null)
		{
			onCompetitionUpdate(updateType, currentCount, targetCount);
		}
	}

	void OnItem(ItemBase item)
	{
		ItemType t = item.type;
		if (typeCash) {
			if (ItemBase.IsCashItem(t)) {
				currentCount++;
			}
		} else {
			if (t == type) {
				currentCount++;
			}
		}
		// Success fires only when the count equals the target, so with a target of 0 pickups never
		// complete the run and it ends on time.
		if (currentCount == targetCount) {
			Complete(true);
		}
	}
}
