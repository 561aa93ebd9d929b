/*
 * Pickup that calls Player.damage.Repair; in FreeRide mode it deactivates itself whenever it is
 * enabled.
 */
using UnityEngine;

public class ItemRepair: ItemBase {

	void OnEnable()
	{
		if(Player.mode.currentMode == GameMode.CurrentMode.FreeRide)
		{
			this.gameObject.SetActive(false);
		}
	}

	protected override void OnPickUp()
	{
		if (Player.damage != null)
			Player.damage.Repair();
	}

}
