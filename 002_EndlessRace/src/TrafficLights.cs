/*
 * Drives a traffic car's lamps and horn from the state of its sibling components. Start subscribes
 * to lane-change and waypoint events from TrafficPosition and to the alarm event from
 * TrafficController. Update mirrors TrafficMotor's brake level onto the brake lights and advances
 * both turn signals with the current time. A lane change lights one signal, each waypoint clears
 * both, and an alarm may sound a horn and flash the headlights.
 */
using UnityEngine;
using System.Collections;

public class TrafficLights : MonoBehaviour
{
	public GameObject brakeLights;
	public TrafficTurningLight leftTurnSignal;
	public TrafficTurningLight rightTurnSignal;
	public GameObject headLights;
	public float brakeThreshold = 0.3f;
	public int hornProbability = 60;
	public int flashCount = 2;
	public float flashPerioud = 1.0f;
	public float flashRand = 3.0f;
	public int signallingPercentage = 80;
	AudioSource[] horns;
	TrafficMotor motor;

	void Start ()
	{
		motor = gameObject.GetComponent<TrafficMotor > ();
		// Collects sources on this object and its children; OnAlarm picks one of them at random.
		horns = gameObject.GetComponentsInChildren<AudioSource> ();
		TrafficPosition tpos = gameObject.GetComponent<TrafficPosition > ();
		if (tpos != null) {
			tpos.onLaneChange += OnLaneChange;
			tpos.onWaypoint += OnWaypoint;
		}
		TrafficController car = gameObject.GetComponent<TrafficController > ();
		if (car != null) {
			car.onAlarm += OnAlarm;
		}
		if (brakeLights == null) {
			Debug.Log (gameObject + " : brake light not assigned");
		}
		if (leftTurnSignal.light == null) {
			Debug.Log (gameObject + " : left turn signal not assigned");
		}
		if (rightTurnSignal.light == null) {
			Debug.Log (gameObject + " : right turn signal not assigned");
		}
	}

	void OnEnable ()
	{
		headLights.SetActive (true);
	}

	/// <summary>
	/// Called only with true in this class. A single lit signal is cleared and then both are set,
	/// turning it into hazard flashing; with none or both lit, both end up on.
	/// </summary>
	void SetEmergency (bool state)
	{
		if ((rightTurnSignal.on ^ leftTurnSignal.on)) {
			if (state) {
				rightTurnSignal.on = leftTurnSignal.on = !state;
				rightTurnSignal.on = leftTurnSignal.on = state;
			}
		} else {
			if (!state) {
				rightTurnSignal.on = leftTurnSignal.on = state;
			}
			if (rightTurnSignal.on != true) {
				rightTurnSignal.on = leftTurnSignal.on = true;
			}
		}
	}

	void Update ()
	{
		if (motor != null && brakeLights != null) {
			if (motor.brake > brakeThreshold) {
				brakeLights.SetActive (true);
			} else {
				brakeLights.SetActive (false);
			}
			// A stopped motor keeps the hazards on, reapplied every frame.
			if (!motor.on) {
				SetEmergency (true);
			}
		}
		float t = Time.time;
		rightTurnSignal.UpdateState (t);
		leftTurnSignal.UpdateState (t);
	}

	void OnLaneChange (int curLane, int newLane)
	{
		// Lower lane indices lie to the right, matching TrafficPosition.ChangeLane.
		if (newLane < curLane) {
			rightTurnSignal.on = true;
		} else if (newLane > curLane) {
			leftTurnSignal.on = true;
		}
	}

	void OnWaypoint ()
	{
		rightTurnSignal.on = leftTurnSignal.on = false;
	}

	IEnumerator TimedEmergency (float t)
	{
		if (headLights == null) {
			yield break;
		}
		// With flashPerioud 1 and flashCount 2, dt is 0.25: each cycle is dark for 0.25 plus up to
		// 0.083 and lit for the rest of 0.5, so the sequence lasts 1 second and ends lit.
		for (int i = 0; i < flashCount; i++) {
			float dt = t / (2 * flashCount);
			float dr = Random.Range (0, dt / flashRand);
			headLights.SetActive (false);
			yield return new WaitForSeconds (dt + dr);
			headLights.SetActive (true);
			yield return new WaitForSeconds (dt - dr);
		}
	}

	void OnAlarm ()
	{
		// Integer Random.Range yields 0 to 99, so an alarm is answered with a chance of
		// signallingPercentage percent.
		if (Random.Range (0, 100) >= signallingPercentage) {
			return ;
		}
		if (horns.Length > 0 && Random.Range (0, 100) < hornProbability) {
			horns [Random.Range (0, horns.Length)].Play ();
		}
		// Stopping by name before restarting keeps a single flash sequence toggling the
		// headlights.
		StopCoroutine ("TimedEmergency");
		StartCoroutine ("TimedEmergency", flashPerioud);
	}

}
