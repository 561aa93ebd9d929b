/*
 * Pickup that adds an OilEffect built from duration and multiplier to Player.effects when
 * collected.
 */
using UnityEngine;

public class ItemOil: ItemBase {

	public float multiplier = 0.5f;
	public float duration 	= 5f;

	protected override void OnPickUp()
	{
        if (Player.effects != null)
            Player.effects.AddEffect(new OilEffect(duration, multiplier));
	}

}
