/*
 * Tracks which lane and waypoint of a TrafficLanes grid a car is heading for and advances the
 * waypoint as the car passes or reaches it, checking on the pointUpdateTimeout interval. It raises
 * onWaypoint, onLaneChange and onLastWaypoint, which TrafficLights and the repositioning
 * controller handle. At an excluded point it moves one lane toward the nearest open one, if the
 * obstacle detector reports that side clear, or else brakes or stops the motor. OnEnable marks
 * tracking finished, so Reposition must be called to start it.
 */
using UnityEngine;

public class TrafficPosition : MonoBehaviour
{
	public delegate void OnWaypoint ();

	public delegate void OnLaneChange (int curLane, int newLane);

	public delegate void OnLastWaypoint (GameObject car);

	public event OnWaypoint onWaypoint;
	public event OnLaneChange onLaneChange;
	public event OnLastWaypoint onLastWaypoint;

	public float pointUpdateTimeout = 0.2f;
	public float targetProximity = 1;
	public bool allowLaneChange = true;
	float lastPointUpdate = 0;
	Transform myTransform;
	TrafficLanes lanes;
	TrafficObstacleDetector obstacles;
	TrafficMotor motor;

	public int lane { get; private set; }

	public int point { get; private set; }

	public bool finished { get; private set; }

	void Awake ()
	{
		myTransform = transform;
		obstacles = gameObject.GetComponent<TrafficObstacleDetector > ();
		motor = gameObject.GetComponent<TrafficMotor > ();
	}

	void OnEnable ()
	{
		finished = true;
		lane = point = 0;
	}

	void UpdatePoint ()
	{
		Vector3 v = Vector3.zero;
		// Skips every target already behind the car; each skip may finish the route, which ends
		// the loop.
		while (!finished && IsBackwards (v = GetCurrentTarget ().position - myTransform.position)) {
			ChangePoint ();
		}
		if (!finished) {
			if (v.sqrMagnitude <= targetProximity * targetProximity) {
				ChangePoint ();
			}
			if (lanes.IsExcludedPoint (lane, point)) {
				System.Collections.Generic.List<int> openLanes = new System.Collections.Generic.List<int> ();
				for (int i = 0; i < lanes.LanesCount; i++) {
					if (!lanes.IsExcludedPoint (i, point)) {
						openLanes.Add (i);
					}
				}
				if (openLanes.Count == 0) {
					motor.on = false;
				} else {
					int delta = 0;
					// Picks the nearest open lane; delta never matches the current lane, which is
					// excluded, so 0 only means "none yet". Ties keep the first found: from lane 1
					// with lanes 0 and 3 open, delta is −1.
					foreach (int l in openLanes) {
						int vd = l - lane;
						if (delta == 0 || Mathf.Abs (delta) > Mathf.Abs (vd)) {
							delta = vd;
						}
					}
					if (delta < 0 && CanGoRight () && (obstacles == null || (obstacles.dirRight.target == null	&& obstacles.dirRightRear.target == null))) {
						ChangeLane (ChangeLaneDirection.Right);
						return ;
					}
					if (delta > 0 && CanGoLeft () && (obstacles == null || (obstacles.dirLeft.target == null && obstacles.dirLeftRear.target == null))) {
						ChangeLane (ChangeLaneDirection.Left);
						return ;
					}
					// Blocked on both sides: hold full brake and retry on the next check.
					motor.brake = 1;
				}
			}
		}
	}

	void FixedUpdate ()
	{
		float t = Time.time;
		if (t - lastPointUpdate >= pointUpdateTimeout) {
			UpdatePoint ();
			lastPointUpdate = t;
		}
	}

	public void Reposition (TrackAIDriverController tc, TrafficLanes ls, int l, int p)
	{
		this.lanes = ls;
		this.lane = l;
		this.point = p;
		// Assignment replaces any handlers already attached to onLastWaypoint.
		onLastWaypoint = tc.OnLastWaypoint;
		finished = false;
	}

	/// <summary>
	/// Keeps the lanes set by the other overload, which must have run first.
	/// </summary>
	public void Reposition (int l, int p)
	{
		this.lane = l;
		this.point = p;
		finished = false;
	}

	public Transform GetCurrentTarget ()
	{
		return finished ? null : lanes [lane, point];
	}

	bool IsBackwards (Vector3 v)
	{
		// Compares world z only: on reversed lanes a target with greater z lies behind.
		return (lanes.reverse && v.z > 0) || (!lanes.reverse && v.z < 0);
	}

	void ChangePoint ()
	{
		if (finished) {
			return ;
		}
		point++;
		if (onWaypoint != null) {
			onWaypoint ();
		}
		// Re-enabling here limits a car to one lane change per waypoint.
		allowLaneChange = true;
		if (point >= lanes.PointsCount) {
			finished = true;
			if (onLastWaypoint != null) {
				onLastWaypoint (gameObject);
			}
		}
	}

	public bool CanGoRight ()
	{
		return lane - 1 >= 0;
	}

	public bool CanGoLeft ()
	{
		return lane + 1 < lanes.LanesCount;
	}

	public bool ChangeLane (ChangeLaneDirection dir = ChangeLaneDirection.Random)
	{
		int laneIndex = lane;
		switch (dir) {
		case ChangeLaneDirection.Right:
			laneIndex--;
			break;
		case ChangeLaneDirection.Left:
			laneIndex++;
			break;
		}
		if (dir == ChangeLaneDirection.Random || laneIndex < 0 || laneIndex >= lanes.LanesCount) {
			if (lanes.LanesCount > 1) {
				// Integer range gives 0 to LanesCount − 2. A draw equal to the current lane moves
				// one lane left; any other draw moves one step toward it. With three lanes from
				// lane 2, draws 0 and 1 both give 1.
				int nl = Random.Range (0, lanes.LanesCount - 1);
				if (nl == lane) {
					nl++;
				} else {
					nl = lane + (nl - lane) / Mathf.Abs (nl - lane);
				}
				laneIndex = nl;
			} else {
				// With one lane the request targets the current lane; if accepted, onLaneChange
				// reports equal indices, which TrafficLights ignores.
				laneIndex = lane;
			}
		}
		return ChangeLane (laneIndex);
	}

	public bool ChangeLane (int newLane)
	{
		if (!allowLaneChange || finished || lanes.IsExcludedPoint (newLane, point)) {
			return false;
		}
		if (onLaneChange != null) {
			// Raised before lane changes, so handlers receive the old and new index.
			onLaneChange (lane, newLane);
		}
		lane = newLane;
		allowLaneChange = false;
		return true;
	}

}
