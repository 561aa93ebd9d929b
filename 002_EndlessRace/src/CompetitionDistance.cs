/*
 * Succeeds when the player car covers param1 units of distance. Bit 1 of param2 adds extraTime to
 * the clock on damage, and bit 2 switches the headlights off and forbids them. Turning the
 * headlights back on restarts the distance count from the car's current position.
 */
using UnityEngine;

public class CompetitionDistance : CompetitionBase
{
	public float distance;
	public bool noCrashes;
	public bool noLights;
	
	public float extraTime = 5.0f;
	public float damageTimeout = 1.0f;

	float validDistance = 0.0f;
	float lastDamage = 0.0f;
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();

		distance = param1;
		// param2 = 3 sets both flags, and competitionType then reports the no-crash variant.
		noCrashes = ((int)param2 & 1) != 0;
		noLights = ((int)param2 & 2) != 0;
		
		if (noCrashes)
			competitionType = CompetitionType.DistanceNoCrashes;
		else if (noLights)
			competitionType = CompetitionType.DistanceNoLights;
		else
			competitionType = CompetitionType.Distance;
		
		updateType = UpdateType.Distance;

		if (noCrashes)
		{
			Player.damage.onDamage += OnDamage;
		}

		if (noLights)
		{
			Player.carLights.SwitchHeadlight(false, true);
			Player.carLights.forbidHeadlights = true;
		}
	}
	
	public float currentDistance {
		get {
			return PlayerCar.current.distance - validDistance;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (noLights && Player.carLights.CheckHeadlights())
		{
			// While the headlights are on, the start point moves with the car, so currentDistance
			// stays at zero until they are off.
			validDistance = PlayerCar.current.distance;
		}
		else if (enabled && currentDistance >= distance) {
			Complete(true);
		}
	}

	protected override void Update()
	{
		base.Update();

		if (onCompetitionUpdate != null)
		{
			onCompetitionUpdate(updateType, currentDistance, distance);
		}
	}

	void OnDamage(float amount, bool dead)
	{
		float time = Time.time;
		// Each hit restarts the window: hits at 10, 10.5 and 12 seconds with a one-second timeout
		// add the penalty twice, and steady hits every half second add it only once.
		if (time - lastDamage > damageTimeout)
		{
			AddExtraTime(extraTime);
		}
		lastDamage = time;
	}
}
