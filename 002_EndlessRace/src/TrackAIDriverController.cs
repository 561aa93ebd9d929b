/*
 * Manages the traffic on one track segment, which is linked to its neighbours through prevCtrl and
 * nextCtrl. Cars come from a shared static pool and are placed on a lane point. Each car is
 * recorded in cars and subscribed to its position component's last-waypoint event. When a car
 * reaches the end, AddCar hands it to the next segment, or to the previous one for reverse lanes;
 * if no segment accepts it, it returns to the pool. Cop cars ride the FreePoints waypoint set, are
 * kept in freeCars and move on through the static OnLastFreeWaypoint hook.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackAIDriverController : MonoBehaviour
{

	private Transform myTransform;

	/// <summary>
	/// Neighbouring segments: cars on reverse lanes go to prevCtrl and others go to nextCtrl.
	/// DestroySelf clears the back-links on both.
	/// </summary>
	public TrackAIDriverController prevCtrl;
	public TrackAIDriverController nextCtrl;

    /// <summary>
    /// Shared by every segment and must be assigned before any spawn, since SpawnHelper, FreeCar
    /// and GetRunnerCarFromPool use it directly.
    /// </summary>
    public static GameObjectPool trafficPool;

    public TrafficLanes ongoing;
    public TrafficLanes reverse;

    public int OngoingSize () { return ongoing == null ? 0 : ongoing.LanesCount; }
    public int ReverseSize () { return reverse == null ? 0 : reverse.LanesCount; }

    /// <summary>
    /// Set when a runner is added to a non-reverse lane, and cleared when any segment destroys a
    /// runner.
    /// </summary>
    public static bool IsRunnerOnTrack { get; set; }

    /// <summary>
    /// cars holds traffic on this segment's lanes; freeCars holds cop cars driving this segment's
    /// FreePoints waypoints.
    /// </summary>
    private List<GameObject> cars = new List<GameObject>();
    private List<GameObject> freeCars = new List<GameObject>();

    /// <summary>
    /// Incremented only in SpawnHelper, and decremented per car in DestroyCar and DestroyAllCars;
    /// hand-offs between segments leave it unchanged.
    /// </summary>
    public static int carsCount = 0;

    void Awake()
	{
        myTransform = transform;

		// The hook is static, so only the first segment to wake sets it; OnLastFreeWaypoint then
		// finds the right segment from the waypoint's root.
		if (AIDriverController.onLastWaypoint == null)
		{
			AIDriverController.onLastWaypoint = OnLastFreeWaypoint;
		}
	}
		
	void OnDestroy()
	{
		cars.Clear();
		cars = null;
	}

	/// <summary>
	/// Called by a car's TrafficPosition at its last lane point. The car is removed and
	/// unsubscribed here, then offered to the neighbour in its driving direction on the same lane
	/// index. With no neighbour, or a refusal, the car goes back to the pool.
	/// </summary>
	public void OnLastWaypoint(GameObject car)
	{
		TrafficController ctrl = car.GetComponent<TrafficController>();
		cars.Remove(car);
		TrafficPosition pos = car.GetComponent<TrafficPosition>();
		if (pos == null) {
			Debug.LogError(gameObject + " : couldn't obtain the car's position component in the last waypoint handler");
			DestroyCar(car);
			return;
		}
		pos.onLastWaypoint -= OnLastWaypoint;
		TrackAIDriverController track = ctrl.lanes.reverse ? prevCtrl : nextCtrl;
		if (track == null || !track.AddCar(car.transform, ctrl, ctrl.lane)) {
            DestroyCar(car);
			return;
		}
    }

	/// <summary>
	/// Static hook for cop cars at the end of their waypoint set. The car moves into the next
	/// segment's freeCars and is steered onto that segment's FreePoints. If there is no next
	/// segment or it has no FreePoints child, the car returns to the cop pool.
	/// </summary>
	public static void OnLastFreeWaypoint(AIEventArgs a)
	{
		AIDriverController ctrl = a.gameObject.GetComponent<AIDriverController>();
		TrackAIDriverController track = a.waypoint.root.GetComponent<TrackAIDriverController>();
		track.freeCars.Remove(a.gameObject);

		if (ctrl == null || track == null) {
			Debug.LogWarning("Failed to process " + a.gameObject + " pass");
			track.FreeFreeCar(a.gameObject);

		} else if (track.nextCtrl == null || track.nextCtrl.transform.Find("FreePoints") == null) {
			track.FreeFreeCar(a.gameObject);

		} else {
			track.nextCtrl.freeCars.Add(a.gameObject);
			ctrl.SetNewWaypointSet(track.nextCtrl.name, "WP", 60F, 1, "FreePoints");
		}
	}

	/// <summary>
	/// Looks up the car's TrafficController and defers to the overload below; l is the lane index
	/// and p the point index.
	/// </summary>
	public bool AddCar (Transform car, int l, int p = 0)
	{
		TrafficController ctrl = car.GetComponent<TrafficController>();
		return AddCar(car, ctrl, l, p);
	}

	/// <summary>
	/// Takes the first TrafficLanes on this object whose reverse flag matches the car's current
	/// lanes, so the car keeps its direction. Returns false if none matches, such as a reverse car
	/// reaching a segment with only ongoing lanes.
	/// </summary>
	public bool AddCar (Transform car, TrafficController ctrl, int l, int p = 0)
	{
		TrafficLanes lane = null;
		foreach (TrafficLanes candidate in gameObject.GetComponents<TrafficLanes>()) {	
			if (candidate.reverse == ctrl.lanes.reverse) {
				lane = candidate;
				break;
			}
		}
		
		if (lane == null) { return false; }

		return AddCar(car, ctrl, lane, l, p);
	}

	/// <summary>
	/// Subscribes OnLastWaypoint, records the car and gives it its lane and point. Runners are
	/// refused on reverse lanes; an accepted runner sets IsRunnerOnTrack and points its
	/// RunnerController at this segment. Without a TrafficPosition it returns false before changing
	/// anything.
	/// </summary>
	public bool AddCar (Transform car, TrafficController ctrl, TrafficLanes lane, int l, int p = 0)
	{
        TrafficPosition pos = car.GetComponent<TrafficPosition>();
		if (pos == null) {
            Debug.LogError(gameObject + " : couldn't obtain car position controller to subscribe on the last waypoint event");
			return false;
		}

        bool isRunner = CheckIfRunner(car.gameObject);
        if (isRunner) {
            if (lane.reverse) { return false; }
            IsRunnerOnTrack = true;
            RunnerController runner = car.GetComponent<RunnerController>();
            if (runner != null) {
                runner.curTrack = this;
            }
        } 

		pos.onLastWaypoint += OnLastWaypoint;
		cars.Add(car.gameObject);
		ctrl.SetLanesController(this, lane, l, p);

        return true;
	}

    /// <summary>
    /// Shared by the three public spawn methods; returns null whenever the car can't be placed.
    /// </summary>
    protected GameObject SpawnHelper (TrafficLanes lanes, int laneIndex, bool spawnRunner) 
    {
        if (lanes == null) {
            Debug.LogWarning("Couldn't spawn a car with no lanes attached");
            return null;
        }

        // An out-of-range index, such as the default -1, picks a random lane.
        if (laneIndex < 0 || laneIndex >= lanes.LanesCount) {
            laneIndex = Random.Range(0, lanes.LanesCount);
        }

		// Runners start at point 0; traffic starts in the first half of the lane, e.g. 10 points
		// give Random.Range(0,10)/2, a point from 0 to 4.
		int p = spawnRunner ? 0 : Random.Range(0, lanes.PointsCount) / 2;

		Vector3 position = lanes[laneIndex, p].position;
		RaycastHit hit;
        // Casts from 0.5 above to 1.5 below the lane point against the Road layer, then lifts the
        // car 0.5 above the hit so it stands on the actual surface.
        if (!Physics.Linecast(position + Vector3.up * 0.5F, position - Vector3.up * 1.5F, out hit, (int)MyLayer.Road)) {
            Debug.LogWarning(this.gameObject + " : ground was not found, can't place a traffic car at lane " + laneIndex + (lanes.reverse ? "R" : string.Empty) + " and point " + p);
			return null;
		}
		position = hit.point + Vector3.up * 0.5F;
		// Skips the spawn if any car lies within 3 units of the spot.
		if (Physics.CheckSphere(position, 3.0F, (int)MyLayer.AnyCar)) {
			return null;
		}
		
		Quaternion rotation = lanes[laneIndex, p].rotation;

		GameObject car = spawnRunner ? GetRunnerCarFromPool(position, rotation) : trafficPool.Get(position, rotation);
		if (car == null) {
			Debug.LogWarning("There were not enough cars in the pool, skipping the spawn");
			return null;
        }

        // A runner handed out for ordinary traffic goes straight back, so runners enter only
        // through SpawnRunner.
        if (!spawnRunner && CheckIfRunner(car)) {
            trafficPool.Put(car);
            return null;
        }

		TrafficController ctrl = car.GetComponent<TrafficController>();
		if (!AddCar(car.transform, ctrl, lanes, laneIndex, p)) {
			trafficPool.Put(car);
			return null;
		}

        // Counted only once AddCar has taken the car.
        carsCount++;

        return car;
    }

    public GameObject Spawn (int lane = -1) 
    {
        return SpawnHelper(ongoing, lane, false);
    }

    public GameObject SpawnReverse (int lane = -1) 
    {
        return SpawnHelper(reverse, lane, false);
    }

    public GameObject SpawnRunner (int lane = -1)
    {
        return SpawnHelper(ongoing, lane, true);
    }

    bool CheckIfRunner (GameObject car) 
    {
        TrafficController ctrl = car.GetComponent<TrafficController>();
        return ctrl.info != null && ctrl.info.type == TrafficType.Runner;
    }

    /// <summary>
    /// Takes the first car in the pool array whose info type is Runner and activates it at the
    /// given pose.
    /// </summary>
    GameObject GetRunnerCarFromPool (Vector3 position, Quaternion rotation) 
    {
        GameObject[] pool = trafficPool.Pool;
        for (int i = 0; i < pool.Length; i++) {
            if (CheckIfRunner(pool[i])) {
                GameObject car = pool[i];
                Transform tr = car.transform;
                tr.position = position;
                tr.rotation = rotation;
                car.SetActive(true);
                return car;
            }
        }
        return null;
    }

    /// <summary>
    /// Places a cop from CopPoolController's pool at the first FreePoints waypoint if no car is
    /// within 3 units. It then sets the cop on this segment's FreePoints, with the same arguments
    /// OnLastFreeWaypoint uses.
    /// </summary>
    public void SpawnCop()
    {
        Vector3 position;
        Transform wp = myTransform.Find("FreePoints/WP_1");
        if (wp != null) {
            position = wp.position;
        } else {
            Debug.LogWarning(gameObject + " : couldn't find the first free waypoint");
            return;
        }

        if (Physics.CheckSphere(position, 3.0F, (int)MyLayer.AnyCar)) {
            Debug.Log("No place for a new cop car");
            return;
        }

		GameObject car = CopPoolController.pool.Get(position, Quaternion.identity);
		if (car == null) {
			return;
		}
        AIDriverController ctrl = car.GetComponent<AIDriverController>();
        ctrl.SetNewWaypointSet(gameObject.name, "WP", 60F, 1, "FreePoints");

        freeCars.Add(car);
    }

    /// <summary>
    /// A car the pool won't take back is destroyed instead.
    /// </summary>
    void FreeCar (GameObject car)
    {
		if (!trafficPool.Put(car)) {
			Debug.LogWarning("Couldn't deactivate the car, seems to be not from the pool");
            Destroy(car);
		}
	}

    void FreeFreeCar (GameObject car)
    {
        if (!CopPoolController.pool.Put(car)) {
            Debug.LogWarning("Couldn't deactivate the free car, seems to be not from the pool");
            Destroy(car);
        }
    }

    /// <summary>
    /// Clearing the flag for a runner keeps IsRunnerOnTrack from staying set after it leaves.
    /// </summary>
    public void DestroyCar(GameObject car)
    {
        if (CheckIfRunner(car)) {
            IsRunnerOnTrack = false;
        }
		FreeCar(car);
        carsCount--;
        cars.Remove(car);
	}

    /// <summary>
    /// Unsubscribes each car before pooling it so a pooled car doesn't call back into this segment;
    /// carsCount drops by the number held.
    /// </summary>
    public void DestroyAllCars()
    {
		foreach (GameObject c in cars) {
            if (CheckIfRunner(c)) {
                IsRunnerOnTrack = false;
            }
			c.GetComponent<TrafficPosition>().onLastWaypoint -= OnLastWaypoint;
			FreeCar(c);
		}
        carsCount -= cars.Count;
        cars.Clear();

        foreach (GameObject cop in freeCars) {
            FreeFreeCar(cop);
        }
        freeCars.Clear();
    }

    /// <summary>
    /// Unlinks the neighbours so their hand-off code treats this side as an end and pools the car.
    /// </summary>
    public void DestroySelf()
    {
        DestroyAllCars();
        if (prevCtrl != null) {
            prevCtrl.nextCtrl = null;
        }
        if (nextCtrl != null) {
            nextCtrl.prevCtrl = null;
        }
        Destroy(gameObject);
    }

}
