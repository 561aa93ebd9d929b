// Stand-in for the UnityCar vehicle asset (SoundController): keeps the engine sound volume; plays nothing.
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public float volume = 1f;
}
