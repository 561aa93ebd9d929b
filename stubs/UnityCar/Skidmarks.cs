// Stand-in for the UnityCar vehicle asset (Skidmarks): the skid-mark mesh a car is given; draws nothing.
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
}
