/*
 * Pickup that adds a MagnateEffect built from duration and coefficient to Player.effects when
 * collected.
 */
using UnityEngine;

public class ItemMagnate: ItemBase {

	public float coefficient 	= 2f;
	public float duration 		= 20f;

	protected override void OnPickUp()
	{
        if (Player.effects != null)
            Player.effects.AddEffect(new MagnateEffect(duration, coefficient));
	}

}
