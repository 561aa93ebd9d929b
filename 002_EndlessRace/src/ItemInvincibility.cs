/*
 * Pickup that adds an InvincibilityEffect lasting duration to Player.effects.
 */
using UnityEngine;

public class ItemInvincibility: ItemBase {

	public float duration = 10f;

	protected override void OnPickUp()
	{
        if (Player.effects != null)
            Player.effects.AddEffect(new InvincibilityEffect(duration));
	}

}
