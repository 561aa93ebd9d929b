/*
 * Applies the selected car's installed upgrades to its physics components when the scene starts,
 * and wears its tires down when the object is destroyed. Awake caches Drivetrain and Axles from
 * this object and DamageCounter from the object named "Player". Start finds the ViewModelGame, and
 * UpgradeCar reads the car, its upgrade levels, part parameters, exhaust and tires from RootGame
 * models. Engine and exhaust scale power and torque, transmission replaces the gear setup, and
 * suspension overwrites axle values. Engine, transmission, suspension and body add mass, and all
 * but suspension add hit points.
 */
using UnityEngine;
using System.Collections.Generic;
using EndlessRace.Cars;
using EndlessRace.Game.GUI;

public class UpgradeSetup : OnDestroyObserver
{
	private ViewModelGame ViewModel;
	Drivetrain drivetrain;
	Axles axles;
	DamageCounter damageCounter;
	private EndlessRace.Cars.PlayerCar car;
	
	// Exhaust apply coefficient
	public float exhaustCoefficient = 1.05f;
	
	/// <summary>
	/// Turns upgrade values into fractions: an Engine_MaxPower of 10 adds 10% of the current power.
	/// </summary>
	private float Factor = 0.01f;
	
	void Awake()
	{
		SetComponent();	
	}
	
	void Start()
	{
		// ViewModel is never set elsewhere, so it is always looked up here before UpgradeCar uses
		// it.
		if (ViewModel==null)
			ViewModel = FindObjectOfType(typeof(ViewModelGame)) as ViewModelGame;
		
		UpgradeCar();
	}
	
	void UpgradeCar ()
	{
		RootGame root = ViewModel.RootGame;
       
		car = ViewModel.RootGame.ModelPlayerCarGame.QuerySelectedCar();
        CarInstalledUpgrades carUpgrades = root.ModelCarInstalledUpgrades.QueryCurrentllyInstalledUpgrades(car);
		
		//set upgrades
		if (carUpgrades.Engine > 0)
		{
			CarUpgradeParams engine = root.ModelCarUpgradeParams.QueryParameters(car, carUpgrades.Engine);
			// maxPower 300 with Engine_MaxPower 10 becomes 300 + 300·10·0.01 = 330.
			drivetrain.maxPower += drivetrain.maxPower * engine.Engine_MaxPower * Factor;
			drivetrain.maxTorque += drivetrain.maxTorque * engine.Engine_MaxTorque * Factor;	
			rigidbody.mass += engine.Engine_Weight;
			damageCounter.hp += engine.Engine_HP;
		}
		
		if (carUpgrades.Transmission > 0)
		{
			CarUpgradeParams trans = root.ModelCarUpgradeParams.QueryParameters(car, carUpgrades.Transmission); 
			drivetrain.shiftTime = trans.Trans_ShiftTime;
			drivetrain.finalDriveRatio = trans.Trans_FinalDriveRatio;
			// The new array starts zeroed; only the first eight gears are filled, so any entries
			// past index 7 stay 0.
			drivetrain.gearRatios = new float[trans.Trans_Size];
			if (drivetrain.gearRatios.Length > 0) drivetrain.gearRatios[0] = trans.Trans_GearRatio_Element0;
			if (drivetrain.gearRatios.Length > 1) drivetrain.gearRatios[1] = trans.Trans_GearRatio_Element1;
			if (drivetrain.gearRatios.Length > 2) drivetrain.gearRatios[2] = trans.Trans_GearRatio_Element2;
			if (drivetrain.gearRatios.Length > 3) drivetrain.gearRatios[3] = trans.Trans_GearRatio_Element3;
			if (drivetrain.gearRatios.Length > 4) drivetrain.gearRatios[4] = trans.Trans_GearRatio_Element4;
			if (drivetrain.gearRatios.Length > 5) drivetrain.gearRatios[5] = trans.Trans_GearRatio_Element5;
			if (drivetrain.gearRatios.Length > 6) drivetrain.gearRatios[6] = trans.Trans_GearRatio_Element6;
			if (drivetrain.gearRatios.Length > 7) drivetrain.gearRatios[7] = trans.Trans_GearRatio_Element7;			
			//extra mass
			rigidbody.mass += trans.Trans_Weight;
			//hp
			damageCounter.hp += trans.Trans_HP;
		}
		
		if (carUpgrades.Suspension > 0)
		{
			CarUpgradeParams susp = root.ModelCarUpgradeParams.QueryParameters(car, carUpgrades.Suspension);

			//set axles
			axles.frontAxle.antiRollBarRate = susp.Susp_AntirollbarFront;
			axles.rearAxle.antiRollBarRate = susp.Susp_AntirollbarRear;
			axles.frontAxle.maxSteeringAngle = susp.Susp_MaximumSteeringAngleFront;
			axles.frontAxle.brakeFrictionTorque = susp.Susp_BrakeFrictionTorqueFront;
			axles.rearAxle.brakeFrictionTorque = susp.Susp_BrakeFrictionTorqueRear;
			axles.rearAxle.handbrakeFrictionTorque = susp.Susp_HandbrakeFrictionTorqueRear;
			axles.frontAxle.forwardGripFactor = susp.Susp_ForwardGripFront;
			axles.frontAxle.sidewaysGripFactor = susp.Susp_SidewayGripFront;
			axles.rearAxle.forwardGripFactor = susp.Susp_ForwardGripRear;
			axles.rearAxle.sidewaysGripFactor = susp.Susp_SidewayGripRear;
			
			//extra mass
			rigidbody.mass += susp.Susp_Weight;
		}
		
		if (carUpgrades.Body > 0)
		{
			CarUpgradeParams body = root.ModelCarUpgradeParams.QueryParameters(car, carUpgrades.Body);
			//extra mass
			rigidbody.mass += body.Body_Weight;
			//hp
			damageCounter.hp += body.Body_HP;
		}		
		
		//Exhaust upgrade
		if (!root.ModelCarExhaust.IsStock(car.Id))
		{
			// The exhaust applies after the engine, so it scales the upgraded values: 330 becomes
			// 346.5.
			drivetrain.maxPower *= exhaustCoefficient;
			drivetrain.maxTorque *= exhaustCoefficient;
		}
		
		//wearouts
		List<CarTires> carTires = root.ModelCarTiresGame.QueryTires(car, CarDynamics.Tires.competition_front, CarDynamics.Tires.competition_rear);
		// A record with Wear above 0 puts competition tires on the front axle for type id 0 and on
		// the rear for type id 1.
		foreach (CarTires tires in carTires )
		{ 
			if (tires.Wear > 0 && tires.TiresTypeId == 0)
				axles.frontAxle.tires = CarDynamics.Tires.competition_front;
			if (tires.Wear > 0 && tires.TiresTypeId == 1)
				axles.rearAxle.tires = CarDynamics.Tires.competition_rear;
		}
        
		// Set after every hp addition, so the car starts at full health including its upgrades.
		damageCounter.maxHP = damageCounter.hp;
		
	}
	
	void SetComponent ()
	{
		drivetrain 		= GetComponent(typeof(Drivetrain)) as Drivetrain;
		axles 			= GetComponent(typeof(Axles)) as Axles;
		// Needs an object named "Player" with a DamageCounter to exist when Awake runs.
		damageCounter	= GameObject.Find("Player").GetComponent<DamageCounter>();
	}
	
	
	public override void OnDestroyObservable()
	{	
		// Uses the car chosen in UpgradeCar, so the tire decrease applies to the car that was set
		// up.
		ViewModel.RootGame.ModelCarTiresGame.DecreaseTires(car);
	}
}
