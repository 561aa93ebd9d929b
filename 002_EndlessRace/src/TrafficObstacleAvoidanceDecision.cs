/*
 * Decides how a traffic car reacts to the obstacle ahead, with a timing helper for delayed
 * actions. Update tracks the rigid parent of the front target. When that changes and the old
 * target is at least targetTimeout seconds old, or there was none, it picks stop, follow, overtake
 * or none. TrafficObstacleAvoidanceTiming turns a wanted action into a ready signal after a random
 * delay.
 */
using UnityEngine;
using Assets._Common.Scripts;

[System.Serializable]

public class TrafficObstacleAvoidanceTiming
{
	public float timeMin = 1.0F;
	public float timeMax = 6.0F;
	public float timeRel = 6.0F;

	private float needTime;
	private float needOffTime;
	private float currentInterval;
	private bool _need;

	/// <summary>
	/// need still reads true for timeRel seconds after it is cleared, e.g. cleared at 10 with
	/// timeRel 6 it stays true until 16.
	/// </summary>
	public bool need {
		get {
            return _need || Time.time - needOffTime < timeRel;
		}
		set {
            // A new random wait between timeMin and timeMax starts only when need rises after that
            // hold period.
            if (!_need && value && Time.time - needOffTime > timeRel) {
                needTime = Time.time;
                currentInterval = Random.Range(timeMin, timeMax);
            }
            if (_need && !value) {
                needOffTime = Time.time;
            }
            _need = value;
		}
	}

	/// <summary>
	/// True once need has held for the random interval, then clears need, which starts the hold
	/// period, and starts the wait again.
	/// </summary>
	public bool ReadyCheck ()
	{
		if (!need || Time.time - needTime < currentInterval) {
			return false;
		}
		need = false;
		needTime = Time.time;
		return true;
	}
}

[System.Serializable]

public class TrafficObstacleAvoidanceDecision {

	public enum Decision {
		None,
		Stop,
		Follow,
		Overtake
	}

	[HideInInspector]
	public Transform myTransform;

	[HideInInspector]
	public Rigidbody myRigidbody;

	[HideInInspector]
	public TrafficController controller;

	public int agression = 30;

	private float targetTime;
	public float targetTimeout = 1.0F;
	private Transform _target;

	Transform target {
		get { 
			return _target; 
		}
		set { 
            // Any new target resets the decision and restarts its timeout.
            decision = Decision.None;
			targetTime = value == null ? 0.0F : Time.time;
			_target = value; 
		}
	}

	public Decision decision {
		get;
		set;
    }

    public void Update (TrafficObstacleDetector.DirectionData frontTargetData)
    {
		float curTime = Time.time;
        Transform frontTarget = Utils.FindRigidParent(frontTargetData.target);
        if (frontTarget != target) {
            if (target == null || (curTime - targetTime) >= targetTimeout) {
                target = frontTarget;
                if (target != null) {
					decision = MakeDecision(frontTargetData);
                }
            }
		}
    }

	Decision MakeDecision (TrafficObstacleDetector.DirectionData targetData)
	{
		Vector3 velocity = targetData.rigidbody.velocity - myRigidbody.velocity;
        // A Car-tagged target that is closing in along this car's forward direction makes it stop;
        // otherwise it follows.
        if (target.CompareTag("Car")) {
			// Target is player
            return Vector3.Dot(velocity, myTransform.forward) < 0.0F ? Decision.Stop : Decision.Follow;
        } else {
			// Target is AI traffic
			TrafficController ctrl = target.GetComponent<TrafficController>();
			if (ctrl != null) {
				// Traffic on another lane or direction is ignored; same-lane traffic is overtaken
				// agression percent of the time, e.g. 30 of 100 rolls.
				if (ctrl.reverse != controller.reverse || ctrl.lane != controller.lane) {
					return Decision.None;
				}
			}
			return Random.Range(0, 100) < agression ? Decision.Overtake : Decision.Follow;
        }
	}

}
