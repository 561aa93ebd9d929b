/*
 * Switches on every GameObject in the list when this component awakes, so objects left disabled in
 * the scene become active at startup.
 */
using UnityEngine;

public class ActivateObjectsOnAwake : MonoBehaviour {

	public GameObject[] InactiveGameObjects;
	
	
	void Awake() {		
		foreach(GameObject go in InactiveGameObjects) {
			go.gameObject.SetActive(true);
		}
	}
}
