// Stand-in for the UnityCar vehicle asset (CarDynamics): plain deterministic car motion on the engine stand-in's
// physics. Each fixed step it reads the active controller's input, finds the road under the car (a ray down on
// groundMask), holds the car rideHeight above it along its slope, and sets the Rigidbody's velocity: speed along the
// car's forward axis gains the drivetrain's force (limited by tyre grip) and loses brakes, air drag and rolling
// resistance; sideways speed is taken away by the tyres' sideways grip; steer turns the car about its up axis.
// In the air it leaves the velocity to the engine (gravity). Axles and Arcader are optional; a Drivetrain is added
// when missing.
using System;
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
	/// <summary>Values 0 and 1 are the CarTires table's TiresTypeId (front, rear competition sets).</summary>
	public enum Tires { competition_front, competition_rear, standard }

	public Skidmarks skidmarks;
	/// <summary>Speed along the car's forward axis, km/h, updated each fixed step.</summary>
	public float velo;
	/// <summary>Height of the car's pivot above the road when it stands on its wheels (m).</summary>
	public float rideHeight = 0.5f;
	/// <summary>Layers the wheels stand on (the game's road is layer 16).</summary>
	public int groundMask = 1 << 16;

	const float suspensionTravel = 0.2f, wheelbase = 2.6f, airDrag = 0.4f, rollingResistance = 0.015f, sideGripRate = 10f, g = 9.81f;
	static readonly Axle noAxle = new Axle { maxSteeringAngle = 33f, handbrakeFrictionTorque = 1000f };

	float gripMaterial = 1f;
	bool grounded;
	CarController active;
	Drivetrain drivetrain;
	Axles axles;
	Arcader arcader;

	/// <summary>The controller whose input drives the car: the one SetController chose, else the first enabled.</summary>
	public CarController carController
	{
		get
		{
			if (active == null)
				foreach (CarController c in GetComponents<CarController>())
					if (active == null || (c.enabled && !active.enabled)) active = c;
			return active;
		}
	}

	/// <summary>Picks the controller whose class name starts with name ("mobile", "external"...), enables it and
	/// disables the others. An unknown name keeps the current one.</summary>
	public void SetController(string name)
	{
		CarController[] all = GetComponents<CarController>();
		CarController chosen = null;
		foreach (CarController c in all)
			if (chosen == null && c.GetType().Name.StartsWith(name, StringComparison.OrdinalIgnoreCase)) chosen = c;
		if (chosen == null)
		{
			Debug.LogWarning(gameObject.name + " : no car controller \"" + name + "\"");
			return;
		}
		foreach (CarController c in all) c.enabled = c == chosen;
		active = chosen;
	}

	/// <summary>Scales the grip of every tyre (1 = normal road).</summary>
	public void SetGripMaterial(float grip)
	{
		gripMaterial = grip;
	}

	public bool AllWheelsOnGround() { return grounded; }
	public bool AnyWheelOnGround() { return grounded; }
	public bool EachWheelOnGround() { return grounded; }

	static float TireGrip(Tires t) { return t == Tires.standard ? 1f : 1.15f; }

	void FixedUpdate()
	{
		CarController ctrl = carController;
		Rigidbody rb = rigidbody;
		if (ctrl == null || rb == null) return;
		if (drivetrain == null) drivetrain = GetComponent<Drivetrain>();
		if (drivetrain == null) drivetrain = gameObject.AddComponent<Drivetrain>();
		if (axles == null) axles = GetComponent<Axles>();
		if (arcader == null) arcader = GetComponent<Arcader>();
		Axle front = axles != null ? axles.frontAxle : noAxle, rear = axles != null ? axles.rearAxle : noAxle;
		float dt = Time.fixedDeltaTime;
		Transform tr = transform;

		ctrl.ReadInput();
		float speed = Vector3.Dot(rb.velocity, tr.forward);
		float force = drivetrain.Step(ctrl.throttleInput, ctrl.targetGear, speed, dt);
		velo = Math.Abs(speed) * 3.6f;

		RaycastHit hit;
		grounded = Physics.Raycast(tr.position + Vector3.up * 0.5f, Vector3.down, out hit, 0.5f + rideHeight + suspensionTravel, groundMask);
		if (!grounded) return;

		Vector3 n = hit.normal.sqrMagnitude > 0.5f ? hit.normal : Vector3.up;
		Vector3 along = tr.forward - n * Vector3.Dot(tr.forward, n);
		if (along.sqrMagnitude > 0.001f) tr.rotation = Quaternion.LookRotation(along.normalized, n);
		Vector3 p = tr.position;
		p.y = hit.point.y + rideHeight;
		tr.position = p;

		Vector3 fwd = tr.forward, right = tr.right, up = tr.up, v = rb.velocity;
		float mass = Math.Max(rb.mass, 1f);
		float forwardGrip = gripMaterial * 0.5f * (front.forwardGripFactor * TireGrip(front.tires) + rear.forwardGripFactor * TireGrip(rear.tires));
		float sideGrip = gripMaterial * 0.5f * (front.sidewaysGripFactor * TireGrip(front.tires) + rear.sidewaysGripFactor * TireGrip(rear.tires));
		if (arcader != null) sideGrip *= (arcader.allowSlips ? 0.25f : 1f) * (0.5f + 0.5f * arcader.slipCompensation);
		sideGrip *= 1f - 0.5f * ctrl.handbrakeInput;
		float traction = forwardGrip * mass * g;

		speed = Vector3.Dot(v, fwd);
		float side = Vector3.Dot(v, right) * Math.Max(0f, 1f - sideGripRate * sideGrip * dt);
		float vertical = Math.Max(Vector3.Dot(v, up), 0f);
		speed += Mathf.Clamp(force, -traction, traction) / mass * dt;
		float brake = (ctrl.brakeInput * 2f * (front.brakeFrictionTorque + rear.brakeFrictionTorque) + ctrl.handbrakeInput * 2f * rear.handbrakeFrictionTorque) / drivetrain.wheelRadius;
		float slow = (Math.Min(brake, traction) + airDrag * speed * speed + rollingResistance * mass * g) / mass * dt;
		speed = Math.Abs(speed) <= slow ? 0f : speed - Math.Sign(speed) * slow;
		rb.velocity = fwd * speed + right * side + up * vertical;
		velo = Math.Abs(speed) * 3.6f;

		// The front wheels' angle (less at speed) turns the car like a bicycle of this wheelbase.
		double angle = ctrl.steerInput * front.maxSteeringAngle / (1f + Math.Abs(speed) / 10f) * Math.PI / 180.0;
		tr.Rotate(0f, (float)(speed * Math.Tan(angle) / wheelbase * 180.0 / Math.PI) * dt, 0f);
	}
}
