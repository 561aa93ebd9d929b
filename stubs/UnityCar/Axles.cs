// Stand-in for the UnityCar vehicle asset (Axles, Axle): per-axle grip, brakes, steering lock and tyres that
// CarDynamics reads each fixed step. antiRollBarRate is kept only (the plain motion has no body roll).
using System;
using UnityEngine;

public class Axles : MonoBehaviour
{
	public Axle frontAxle = new Axle { maxSteeringAngle = 33f };
	public Axle rearAxle = new Axle { handbrakeFrictionTorque = 1000f };
}

[Serializable]
public class Axle
{
	public float maxSteeringAngle;
	/// <summary>Per wheel, Nm.</summary>
	public float brakeFrictionTorque = 1500f, handbrakeFrictionTorque;
	public float forwardGripFactor = 1f, sidewaysGripFactor = 1f;
	public float antiRollBarRate;
	public CarDynamics.Tires tires = CarDynamics.Tires.standard;
}
