/*
 * Probes a car's surroundings with line casts about every 0.2 seconds, storing the hit object and
 * distance for each of seven directions in a DirectionData. Each probe's length grows with speed,
 * from dmin when stopped to dmax at the reference speed. The forward direction uses two parallel
 * probes and keeps the nearer hit. Other components read the stored targets, such as
 * TrafficPosition before changing lanes.
 */
using UnityEngine;

[RequireComponent(typeof(TrafficMotor))]
public class TrafficObstacleDetector : MonoBehaviour
{
	[System.Serializable]
	public class DirectionData
	{
		/// <summary>
		/// One probe's outcome, held apart from the saved fields so SuperUpdate can compare before
		/// committing.
		/// </summary>
		protected struct Results
		{
			public float dcur;
			public Vector3 ptFrom;
			public Vector3 ptTo;
			public Transform target;
			public float distance;
		}
		public float dmin;
		public float dmax;
		/// <summary>
		/// Local-space direction, set in the detector's Awake and turned into world space at each
		/// measurement.
		/// </summary>
		public Vector3 direction;
		public Vector3 ptFrom = new Vector3 ();
		public Vector3 ptTo = new Vector3 ();
		public float dcur = 0;
		public Transform target = null;
		public Rigidbody rigidbody = null;
		public float distance = 0;

		public DirectionData (float dmin, float dmax)
		{
			this.dmin = dmin;
			this.dmax = dmax;
		}

		void TestDirection (Vector3 r0, Vector3 r1, out Transform obj, out float d)
		{
			RaycastHit hit;
			if (Physics.Linecast (r0, r1, out hit, (int)(MyLayer.Traffic | MyLayer.Runner))) {
				obj = hit.transform;
				// Distance is only meaningful when a target was hit; a miss reports 0.
				d = hit.distance;
			} else {
				obj = null;
				d = 0;
			}
		}

		void SaveResults (Results r)
		{
			dcur = r.dcur;
			ptFrom = r.ptFrom;
			ptTo = r.ptTo;
			target = r.target;
			rigidbody = target == null ? null : target.rigidbody;
			distance = r.distance;
		}

		Results Measure (float speedCoefficient, Vector3 initial, Transform transform)
		{
			Results r = new Results ();
			// Mathf.Lerp clamps the coefficient to 0..1. At 30 against a reference of 60 the
			// coefficient is 0.5, so the forward probe spans 1 + 0.5 × 49 = 25.5.
			r.dcur = Mathf.Lerp (dmin, dmax, speedCoefficient);
			r.ptFrom = initial;
			r.ptTo = r.ptFrom + r.dcur * transform.TransformDirection (direction);
			TestDirection (r.ptFrom, r.ptTo, out r.target, out r.distance);
			return r;
		}

		public void Update (float speedCoefficient, Vector3 initial, Transform transform)
		{
			SaveResults (Measure (speedCoefficient, initial, transform));
		}

		/// <summary>
		/// Merges a second probe into the result of a preceding Update. A miss keeps the earlier
		/// result, and a hit replaces it only if nothing was stored or the new hit is closer.
		/// </summary>
		public void SuperUpdate (float speedCoefficient, Vector3 initial, Transform transform)
		{
			Results r = Measure (speedCoefficient, initial, transform);
			if (r.target != null) {
				if (target == null || distance > r.distance) {
					SaveResults (r);
				}
			}
		}

		public void DebugVisualize ()
		{
			Debug.DrawLine (ptFrom, ptTo);
		}
	}

	TrafficObstacleDetector.DirectionData[] directions;
	/// <summary>
	/// Constructor arguments are the probe lengths at zero and at reference speed; side probes have
	/// a fixed length of 4.
	/// </summary>
	public DirectionData dirForward = new DirectionData (1, 50);
	public DirectionData dirLeftForward = new DirectionData (5, 10);
	public DirectionData dirRightForward = new DirectionData (5, 10);
	public DirectionData dirLeft = new DirectionData (4, 4);
	public DirectionData dirRight = new DirectionData (4, 4);
	public DirectionData dirLeftRear = new DirectionData (5, 10);
	public DirectionData dirRightRear = new DirectionData (5, 10);
	public float obstacleAvoidanceReferenceSpeed = 60;
	public float obstacleAvoidanceAngle = 50;
	public float forwardBase = 0.5f;
	public Vector3 detectorOffset = new Vector3 (0, 1, 0);
	Transform myTransform;
	TrafficMotor motor;
	float updateInterval;

	void Awake ()
	{
		myTransform = transform;
		motor = GetComponent<TrafficMotor > ();
		dirForward.direction = Vector3.forward;
		// With an angle of 50 the diagonal probes sit 25 degrees either side of straight ahead or
		// straight behind.
		dirLeftForward.direction = Quaternion.Euler (0, -obstacleAvoidanceAngle / 2, 0) * dirForward.direction;
		dirRightForward.direction = Quaternion.Euler (0, obstacleAvoidanceAngle / 2, 0) * dirForward.direction;
		dirLeft.direction = -1 * Vector3.right;
		dirRight.direction = Vector3.right;
		Vector3 rv = -1 * dirForward.direction;
		dirLeftRear.direction = Quaternion.Euler (0, obstacleAvoidanceAngle / 2, 0) * rv;
		dirRightRear.direction = Quaternion.Euler (0, -obstacleAvoidanceAngle / 2, 0) * rv;
		// Forward is left out because Update handles it with two offset probes.
		directions = new DirectionData[]{ dirLeftForward, dirRightForward, dirLeft, dirRight, dirLeftRear, dirRightRear };
	}

	float Lerp (float min, float max, float x)
	{
		return Mathf.Clamp ((1 - x) * min + x * max, min, max);
	}

	void TestDirection (Vector3 r0, Vector3 r1, out Transform obj, out float d)
	{
		RaycastHit hit;
		if (Physics.Linecast (r0, r1, out hit, (int)(MyLayer.Traffic | MyLayer.Runner))) {
			obj = hit.transform;
			d = hit.distance;
		} else {
			obj = null;
			d = 0;
		}
	}

	void Update ()
	{
		updateInterval += Time.deltaTime;
		// Throttles probing to about five times a second.
		if (updateInterval < 0.2f) {
			return ;
		}
		updateInterval = 0;
		float speedCoefficient = motor.speed / obstacleAvoidanceReferenceSpeed;
		Vector3 detectorPosition = myTransform.position + myTransform.TransformDirection (detectorOffset);
		dirForward.Update (speedCoefficient, 
			myTransform.position + myTransform.TransformDirection (forwardBase * dirLeft.direction + detectorOffset), myTransform);
		dirForward.SuperUpdate (speedCoefficient, 
			myTransform.position + myTransform.TransformDirection (forwardBase * dirRight.direction + detectorOffset), myTransform);
		foreach (DirectionData ld in directions) {
			ld.Update (speedCoefficient, detectorPosition, myTransform);
		}
	}
}
