// Stand-in for the UnityCar vehicle asset (Arcader): arcade traction help read by CarDynamics. slipCompensation
// (0..1) strengthens the sideways grip; allowSlips lets the rear slide (a quarter of the sideways grip).
using UnityEngine;

public class Arcader : MonoBehaviour
{
	public bool allowSlips;
	public float highSlipCompensation = 1f, lowSlipCompensation = 0.3f;
	public float slipCompensation = 1f;

	public void SetSlipCompensation(float value)
	{
		slipCompensation = value;
	}
}
