/*
 * Pickup that adds a FlashEffect built from its duration, amount, fade and color to
 * Player.effects.
 */
using UnityEngine;

public class ItemFlash: ItemBase {

	public float duration 		= 3f;
	public float amount 		= 1f;
    public float fade			= 2f;
	public Vector4 color 		= Vector4.one;

	protected override void OnPickUp()
	{
        if (Player.effects != null)
            Player.effects.AddEffect(new FlashEffect(duration, amount, fade, color));
	}

}
