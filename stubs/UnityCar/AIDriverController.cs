// Stand-in for the UnityCar vehicle asset (AIDriverController, AIEventArgs): a controller that drives toward its
// waypoints in turn at its speed limit (km/h); it moves through CarDynamics like the other controllers. Passing the
// last waypoint raises the static onLastWaypoint with that waypoint.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIEventArgs : EventArgs
{
	public GameObject gameObject { get; private set; }
	public Transform waypoint { get; private set; }

	public AIEventArgs(GameObject gameObject, Transform waypoint)
	{
		this.gameObject = gameObject;
		this.waypoint = waypoint;
	}
}

public class AIDriverController : CarController
{
	public static Action<AIEventArgs> onLastWaypoint;

	public Transform[] waypoints;
	public int nextWaypoint;
	public float speedLimit = 60f;
	/// <summary>A waypoint counts as passed within this horizontal distance (m).</summary>
	public float waypointRadius = 5f;
	/// <summary>Heading error (degrees) that gives full steer.</summary>
	public float fullSteerAngle = 30f;

	/// <summary>Follows the children named waypointName_N (N from firstIndex up, while they exist) of the child
	/// folderName of the GameObject named trackName.</summary>
	public void SetNewWaypointSet(string trackName, string waypointName, float speed, int firstIndex, string folderName)
	{
		List<Transform> list = new List<Transform>();
		GameObject track = GameObject.Find(trackName);
		Transform folder = track != null ? track.transform.Find(folderName) : null;
		if (folder == null) Debug.LogWarning(gameObject.name + " : no waypoints " + trackName + "/" + folderName);
		else
			for (Transform wp = folder.Find(waypointName + "_" + firstIndex); wp != null; wp = folder.Find(waypointName + "_" + (++firstIndex)))
				list.Add(wp);
		waypoints = list.ToArray();
		nextWaypoint = 0;
		speedLimit = speed;
	}

	public override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
	{
		throttleInput = steerInput = handbrakeInput = clutchInput = 0f;
		brakeInput = 1f;
		startEngineInput = false;
		targetGear = drivetrain != null ? drivetrain.gear : Drivetrain.neutral;
		if (waypoints == null || nextWaypoint >= waypoints.Length) return;

		Transform tr = transform;
		Vector3 to = waypoints[nextWaypoint].position - tr.position;
		to.y = 0f;
		if (to.magnitude < waypointRadius)
		{
			nextWaypoint++;
			if (nextWaypoint >= waypoints.Length)
			{
				Transform last = waypoints[waypoints.Length - 1];
				waypoints = null;
				if (onLastWaypoint != null) onLastWaypoint(new AIEventArgs(gameObject, last));
				return;
			}
			to = waypoints[nextWaypoint].position - tr.position;
			to.y = 0f;
		}

		Vector3 fwd = tr.forward;
		fwd.y = 0f;
		float angle = Mathf.Sign(Vector3.Cross(fwd, to).y) * Vector3.Angle(fwd, to);
		steerInput = Mathf.Clamp(angle / fullSteerAngle, -1f, 1f);
		float kmh = rigidbody != null ? Vector3.Dot(rigidbody.velocity, tr.forward) * 3.6f : 0f;
		throttleInput = kmh < speedLimit ? 1f : 0f;
		brakeInput = kmh > speedLimit + 10f ? 1f : 0f;
	}
}
