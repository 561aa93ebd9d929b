// Stand-in for the UnityCar vehicle asset (Wheel): holds the wheel's visual model; the plain motion does not spin it.
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public GameObject model;
}
