/*
 * Declares AI driver controller and cop fields, and its Start and Update bodies are empty.
 */
using Assets._Common.Scripts;
using UnityEngine;

public class CopController : MonoBehaviour {

	private AIDriverController aiCtrl;
	private TrackAIDriverController trackCtrl;

	private GameObject Cop;

	void Start () {
	}
	
	void Update () {
	   
	}
}
