/*
 * Effect quest: when an effect is set, it opens a window while that player effect is active. It
 * succeeds on the time limit, the crash count or the effect ending, and dropping below the speed
 * limit closes the window. Handlers for effects and collisions are added only when those fields
 * are set.
 */
using UnityEngine;

public class QuestEffect : QuestBase
{
	public ObjectiveEffect objective;
	
	int crashes = 0;
	
	bool targetEffect = true;
	
	float timestamp = 0;
	
	void Start()
	{
		objective = (ObjectiveEffect)objectiveReference;
		if (objective.effect != null) {
			Player.effects.onEffect += OnEffect;
			targetEffect = false;
		}
		if (objective.crashes != null) PlayerCar.current.onCollide += OnCollide;
	}
	
	protected override void CleanUp()
	{
		base.CleanUp();
		Player.effects.onEffect -= OnEffect;
		PlayerCar.current.onCollide -= OnCollide;
	}
	
	void OnEffect(PlayerEffect e, PlayerEffectController.Status status)
	{
		if (!objective.effect.HasValue || e.type != objective.effect) return;
		if (status == PlayerEffectController.Status.Added) {
			targetEffect = true;
			timestamp = Time.time;
		}
		else if (status == PlayerEffectController.Status.RemovingSoon && targetEffect) {
			if (!objective.crashes.HasValue || (objective.crashes == 0 && crashes == 0)) Suspend(true);
			targetEffect = false;
		}
	}
	
	void Update()
	{
		if (targetEffect) {
			// Speed is in m/s, and 3.6 converts it to km/h: 25 m/s reads as 90.
			if (objective.speed != null && (3.6f * PlayerCar.current.speed < objective.speed)) targetEffect = false;
			if (objective.time != null && (Time.time - timestamp >= objective.time)) Suspend(true);
		}
		State = !targetEffect ? States.Inactive : States.Active;
	}
	
	void OnCollide(GameObject target, Collision col)
	{
		// Collisions outside the window reset the crash tally.
		if (!targetEffect) {crashes = 0; return; }
		if (objective.crashes != null && target.tag == "AIDriver") {
			crashes++;
			if (objective.crashes > 0 && crashes >= objective.crashes) Suspend(true);
		}
	}
}
