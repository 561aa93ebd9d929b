/*
 * Pickup that fills Player.fuel by fuelAmount when collected.
 */
using UnityEngine;

public class ItemFuel: ItemBase {

	public float fuelAmount = 10;

	protected override void OnPickUp()
	{
		if (Player.fuel != null)
			Player.fuel.Fill(fuelAmount);
	}

}
