/*
 * Gives the player param2 units of fuel and succeeds once the car has driven param1 units. After
 * the tank empties, the run fails as soon as the remaining distance is more than the car can coast
 * at its current speed. Completing, either way, turns the fuel component off.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompetitionFuelDistance : CompetitionBase
{
	public float distance;
	public float initFuel;
	bool empty = false;
	
	public float lowStopCoefficient = 0.1f;

	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();

		
		distance = param1;
		initFuel = param2;
		
		competitionType = CompetitionType.FuelDistance;
		updateType = UpdateType.Distance;
		
		Player.fuel.Initialize(initFuel);
		Player.fuel.Activate(true);
		Player.fuel.onEmpty += OnEmpty;
	}

	public float currentDistance {
		get {
			return PlayerCar.current.distance;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// Fails when the remaining distance exceeds lowStopCoefficient * v² / 2. With the 0.1
		// default at speed 20, 30 units left fails, since 60 > 40, while 15 units left keeps
		// going.
		if (enabled && empty && 2.0f * (distance - PlayerCar.current.distance) > lowStopCoefficient * PlayerCar.current.speed * PlayerCar.current.speed)
		{
			Complete(false);
		}
		// A failure above has already disabled the component, so this success check is skipped in
		// that step.
		if (enabled && currentDistance >= distance) {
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

	void OnEmpty()
	{
		empty = true;
	}

	public override void Complete(bool success = false, Dictionary<CompetitionResult, int> results = null)
	{
		Player.fuel.enabled = false;

		base.Complete(success, results);
	}
}
