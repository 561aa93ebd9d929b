/*
 * Spins the object about its local Y axis every frame, at speed degrees per second, which defaults
 * to 1.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Rotate : MonoBehaviour
{
	public float speed;
	public Rotate() { speed = 1f; }

	virtual public void  Update() {
		transform.Rotate(0, Time.deltaTime * speed, 0);
	}
	virtual public void  Main() {
	}
}
