/*
 * Copies the rotation of the object tagged Car onto this transform every frame.
 */
using UnityEngine;

public class CarUIBind : MonoBehaviour {

	public GameObject car;

	void Start () {
		car = GameObject.FindGameObjectWithTag("Car");
	}

	void Update () {
		transform.rotation = car.transform.rotation;
	}
}
