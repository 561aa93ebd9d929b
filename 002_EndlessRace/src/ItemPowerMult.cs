/*
 * Speed pickup: a multiplier above 1 adds a TurboEffect, and any other value adds an AnchorEffect,
 * both built from duration. In FreeRide, a turbo item deactivates itself on enable while
 * TrafficSpawner.RestrictSpawnBeforeRunner or TrackAIDriverController.IsRunnerOnTrack is set.
 */
using UnityEngine;

public class ItemPowerMult: ItemBase
{
	public float multiplier = 0.5f;
	public float duration = 5f;

	void OnEnable()
	{
		if(Player.effects != null && multiplier > 1f && Player.mode.currentMode == GameMode.CurrentMode.FreeRide)
		{
			if (TrafficSpawner.RestrictSpawnBeforeRunner || TrackAIDriverController.IsRunnerOnTrack)
			{
				this.gameObject.SetActive(false);
			}
		}
	}

	protected override void OnPickUp()
	{
		if (Player.effects != null)
		{
			if(multiplier > 1f)
			{
				Player.effects.AddEffect(new TurboEffect(duration, multiplier));
			}
			else
			{
				Player.effects.AddEffect(new AnchorEffect(duration, multiplier));
			}
		}
	}

}
