/*
 * Spins the object about its local X axis every frame, at i degrees per second; with i left at 0
 * it stays still.
 */
using System;
using UnityEngine;

[Serializable]
public partial class WG_Rotor_Rotation : MonoBehaviour
{
	public float i;
	public WG_Rotor_Rotation() {}
	virtual public void  Update() {
		transform.Rotate(Time.deltaTime * i, 0, 0);
	}
	virtual public void  Main() {
	}
}
