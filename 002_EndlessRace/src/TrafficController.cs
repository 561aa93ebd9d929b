/*
 * Drives one AI traffic car each frame while its motor is on: it first sets brake and lane changes
 * from the forward obstacle and the avoidance decision, then sets throttle and steering toward the
 * current lane waypoint. Once it is invisible and more than byeByeDistance behind the player on z,
 * it asks the track controller to destroy it. A cop that gets a near miss turns angry, speeds up
 * and, once it passes the player, runs the Arrested coroutine against Player.busted.
 * SetLanesController must be called before the motor runs, since Update reads currentTrack.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(TrafficMotor))]
[RequireComponent(typeof(TrafficPosition))]
[RequireComponent(typeof(TrafficObstacleDetector))]
public class TrafficController : MonoBehaviour
{
	public TrafficMetaInfo info;
	private Transform myTransform;
	private Rigidbody myRigidbody;

	/// <summary>
	/// Applied in OnEnable only when the rigidbody's own center of mass sits higher, so this only
	/// ever lowers it.
	/// </summary>
	public Vector3 centerOfMass = new Vector3(0, 0.5f, 0);
	public float steerSpeed = 10.0f;
	public float waypointSteeringAngleSensitivity = 10.0f;
	/// <summary>
	/// Z distance behind the player after which an invisible car is destroyed; it also scales
	/// ArrestedSlider.
	/// </summary>
	public float byeByeDistance = 100.0f;

	public delegate void OnAlarm();

	public event OnAlarm onAlarm;

	public TrafficObstacleAvoidanceTiming obstacleAvoidanceTiming = new TrafficObstacleAvoidanceTiming();
	public TrafficObstacleAvoidanceDecision obstacleAvoidanceDesicion = new TrafficObstacleAvoidanceDecision();

	private TrafficMotor motor;
	private TrafficPosition position;
	private TrafficObstacleDetector obstacleDetector;
	private TrafficWheels wheels;

	private VisibilityPredicate visibility;
	private TrackAIDriverController currentTrack;

	public TrafficLanes lanes { get; private set; }
	public int lane { get { return position.lane; } }
	public int point { get { return position.point; } }
	public bool reverse { get { return lanes.reverse; } }

	public bool angry;
	public GameObject PoliceLights;
	public static GameObject Runer;
	public static float ArrestedSlider;
	public bool MoveOut;
	public static float MoneySlider;

	/// <summary>
	/// Makes onAlarm fire once per Stop episode; it is reset as soon as the decision leaves Stop.
	/// </summary>
	private bool alarmed;

	private void Awake()
	{
		this.myTransform = this.transform;
		this.myRigidbody = this.GetComponent<Rigidbody>();
		this.motor = this.gameObject.GetComponent<TrafficMotor>();
		this.position = this.GetComponent<TrafficPosition>();
		this.obstacleDetector = this.GetComponent<TrafficObstacleDetector>();
		this.wheels = this.gameObject.GetComponent<TrafficWheels>();

		// The decision object evaluates obstacles with this car's transform, rigidbody and
		// controller.
		this.obstacleAvoidanceDesicion.myTransform = this.myTransform;
		this.obstacleAvoidanceDesicion.myRigidbody = this.myRigidbody;
		this.obstacleAvoidanceDesicion.controller = this;
	}

	private void Start()
	{
		visibility = gameObject.GetComponentInChildren<VisibilityPredicate>();
		Player.nearMiss.onNearMiss += OnNearMiss;
	}

	public void OnEnable()
	{
		// Example: a rigidbody center at y 0.8 is replaced by (0, 0.5, 0); one at y 0.3 is kept.
		if (this.myRigidbody.centerOfMass.y > this.centerOfMass.y)
		{
			this.myRigidbody.centerOfMass = this.centerOfMass;	
		}

		this.info = this.GetComponent<TrafficMetaInfo>();
		this.angry = false;
	}

	void FollowLane()
	{
		// Full throttle unless the obstacle logic has braked above 0.1.
		if (this.motor.brake > 0.1f)
		{
			this.motor.accel = 0.0f;
		}
		else {
			this.motor.accel = 10.0f;
		}

		if (!this.position.finished)
		{
			Vector3 targetVector = this.position.GetCurrentTarget().position - this.myTransform.position;
			targetVector.y = 0.0f;
			Vector3 forwardVector = this.myTransform.forward;
			forwardVector.y = 0.0f;
			Vector3 rightVector = this.myTransform.right;
			rightVector.y = 0.0f;

			// Signed horizontal angle to the waypoint: negative when the target lies to the right,
			// because the dot with the right vector is then positive.
			float steerAngle = -Mathf.Sign(Vector3.Dot(rightVector, targetVector)) * Vector3.Angle(forwardVector, targetVector);
			// Maps sensitivity times angle from -180..180 onto steer 1..-1 and damps it by speed.
			// Example: angle 9, sensitivity 10 gives 270/360 = 0.75, lerp gives -0.5; at speed 50
			// the factor is 0.5, so -0.25.
			float adjustedSteer = Mathf.Lerp(1.0f, -1.0f, Mathf.Clamp01((this.waypointSteeringAngleSensitivity * steerAngle + 180.0f) / 360.0f)) * (1.0f - Mathf.Clamp(this.motor.speed / 100.0f, 0, 0.75f));
			float steerChange = adjustedSteer - this.motor.steer;
			float maxSteerSpeed = this.steerSpeed * Time.deltaTime;

			// Steering moves toward the target by at most steerSpeed * deltaTime per frame.
			if (Mathf.Abs(steerChange) < maxSteerSpeed)
				this.motor.steer = adjustedSteer;
			else
				this.motor.steer += maxSteerSpeed * Mathf.Sign(steerChange);
		}
	}

	void ProcessObstacles()
	{
		this.obstacleAvoidanceDesicion.Update(this.obstacleDetector.dirForward);

		// 1 with no forward target, otherwise 0.6 * distance / dcur clamped. Braking uses 1 - sqrt
		// of it: a ratio of 0.25 brakes 0.5, and no target brakes 0.
		float limitBrake = (this.obstacleDetector.dirForward.target == null) ? 1.0f : Mathf.Clamp01(0.6f * this.obstacleDetector.dirForward.distance / this.obstacleDetector.dirForward.dcur);

		// Runs after the decision update, so a Runner always overtakes, with aggression 90 and a
		// 0..1 timing window.
		if (info.type == TrafficType.Runner)
		{
			obstacleAvoidanceDesicion.decision = TrafficObstacleAvoidanceDecision.Decision.Overtake;
			obstacleAvoidanceDesicion.agression = 90;
			
			obstacleAvoidanceTiming.timeMax = 1;
			obstacleAvoidanceTiming.timeMin = 0;
		}

		switch (this.obstacleAvoidanceDesicion.decision)
		{
			case TrafficObstacleAvoidanceDecision.Decision.Stop:
				// Alarms only for targets tagged "Car"; without a subscriber alarmed stays false
				// and the alarm is retried next frame.
				if ((obstacleDetector.dirForward.target != null) && (obstacleDetector.dirForward.target.CompareTag("Car")))
				{
					if (!alarmed)
					{
						if (onAlarm != null)
						{
							onAlarm();
							alarmed = true;
						}
					}
				}
				this.motor.brake = 1.0f - Mathf.Sqrt(limitBrake);
				break;
			case TrafficObstacleAvoidanceDecision.Decision.Follow:
				{
					// Brake rises by 0.9 per second while the gap exceeds 10 and eases by 0.5 per
					// second when closer.
					if (obstacleDetector.dirForward.distance > 10.0f)
					{
						this.motor.brake = Mathf.Clamp01(this.motor.brake + 0.9f * Time.deltaTime);
					}
					else
					{
						this.motor.brake = Mathf.Clamp01(this.motor.brake - 0.5f * Time.deltaTime);
					}
				}
				break;
			case TrafficObstacleAvoidanceDecision.Decision.Overtake:
				this.motor.brake = 0.8f * (1.0f - Mathf.Sqrt(limitBrake));
				this.obstacleAvoidanceTiming.need = true;

				if (this.obstacleDetector.dirForward.target != null)
				{
					// The left lane is preferred; each side needs its side and rear sensors clear
					// and the lane to exist.
					if (this.obstacleAvoidanceTiming.ReadyCheck())
					{
						if (this.obstacleDetector.dirLeft.target == null && this.obstacleDetector.dirLeftRear.target == null && this.position.CanGoLeft())
						{
							this.position.ChangeLane(ChangeLaneDirection.Left);
						}
						else
						if (this.obstacleDetector.dirRight.target == null && this.obstacleDetector.dirRightRear.target == null && this.position.CanGoRight())
						{
							this.position.ChangeLane(ChangeLaneDirection.Right);
						}
					}
				}
				break;
			default:
				// Any other decision releases the brake and drops the overtake request.
				this.motor.brake = 0.0f;
				this.obstacleAvoidanceTiming.need = false;
				break;
		}

		if (obstacleAvoidanceDesicion.decision != TrafficObstacleAvoidanceDecision.Decision.Stop)
		alarmed = false;
	}
		
	void Update()
	{
		// The motor is switched off by a player-car collision or after an arrest, which freezes
		// all driving logic.
		if (!this.motor.on)
			return;
		
		ProcessObstacles();

		FollowLane();

		// delete the car if it's far enough and no longer visible
		if (visibility != null)
		{
			if (!visibility.Value)
			{
				if (PlayerCar.currentTransform.position.z - myTransform.position.z > byeByeDistance)
				{
					currentTrack.DestroyCar(gameObject);
				}
			}
		}
		// Cop chase logic runs only on tracks that are not reversed.
		if ((info.type == TrafficType.Cop) & (!currentTrack.ongoing.reverse))
		{
			if (angry)
			{
				// The cop must be more than 4 units ahead of the player; Player.busted.Arrested
				// keeps a second arrest from starting.
				if (transform.position.z > PlayerCar.currentTransform.position.z + 4)
				{
					if ((Player.busted == null) || (Player.busted.Arrested))
					{
						return;
					}
					StartCoroutine("Arrested");
					Player.busted.Arrested = true;
					angry = false;
				}
			}
			if (angry)
			ArrestedSlider = 1 - (PlayerCar.currentTransform.position.z - transform.position.z) / byeByeDistance;
		}
	}

	/// <summary>
	/// Slows the cop to low acceleration and a 60 limit, waits 2 seconds, calls BustedFuck, stops
	/// the motor and clears Arrested so another arrest can start.
	/// </summary>
	IEnumerator Arrested()
	{
		motor.accel = 1;
		motor.maxAccel = 1;
		motor.overspeed = 1;
		motor.speedLimit = 60;
		yield return new WaitForSeconds(2);
		if (Player.busted != null)
		{
			Player.busted.BustedFuck();
		}
		motor.on = false;
		if (Player.busted != null)
		{
			Player.busted.Arrested = false;
		}
	}

	private void OnNearMiss(GameObject car)
	{
		// Reacts only when the near-missed car is this one and it is a cop on a forward track.
		if ((gameObject == car) & (info.type == TrafficType.Cop) & (!currentTrack.ongoing.reverse))
		{
			angry = true;
			motor.accel = 10;
			motor.maxAccel = 10;
			motor.overspeed = 10;
			motor.speedLimit = 200;
			if (Player.busted != null)
			{
				Player.busted.PoliceCar = gameObject;
				Player.busted.PoliceLights.SetActive(true);
			}
			Debug.Log("Angry");
		}
	}

	private void FixedUpdate()
	{
	}

	/// <summary>
	/// Track and lanes are stored before repositioning, since Update, reverse and Teleport read
	/// them.
	/// </summary>
	public void SetLanesController(TrackAIDriverController newTrackCtrl, TrafficLanes newLanes, int newLane, int newPoint)
	{
		this.currentTrack = newTrackCtrl;
		this.lanes = newLanes;
		position.Reposition(newTrackCtrl, newLanes, newLane, newPoint);
	}

	public void Teleport(int l, int p)
	{
		// Invalid points only log a warning and leave the car where it is.
		if (this.lanes.IsValidPoint(l, p))
		{
			Transform pos = this.lanes[l, p];
			this.myTransform.position = pos.position;
			this.myTransform.rotation = pos.rotation;
			this.position.Reposition(l, p);
		}
		else
		{
			Debug.LogWarning(this.gameObject + " - someone tried to teleport the car to the void");
		}
	}

	void OnCollisionEnter(Collision col)
	{
		// if the car hits the terrain, disable wheel kinematic and stop
		if (col.gameObject.layer == (int)MyLayerIndex.PlayerCar) {
			wheels.kinematic = false;
			motor.on = false;
		}
	}

	private void OnDisable()
	{
		// Police lights go off when no cop is assigned or when this car is the assigned cop, which
		// also clears the assignment.
		if (Player.busted == null)
		{
			return;
		}
		if (Player.busted.PoliceCar == null)
		{
			if (Player.busted.PoliceLights != null)
			{
				Player.busted.PoliceLights.SetActive(false);
			}
		}
		else if (Player.busted.PoliceCar == gameObject)
		{
			Player.busted.PoliceCar = null;
			if (Player.busted.PoliceLights != null)
			{
				Player.busted.PoliceLights.SetActive(false);
			}
		}
	}
}
