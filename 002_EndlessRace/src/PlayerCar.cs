/*
 * Makes one player car reachable game-wide: Awake publishes it and its sibling components in
 * static fields, and OnDestroy clears them again. FixedUpdate measures distance along z and total
 * path length, Update samples whether a wall lies overhead, and Unity collision and trigger
 * callbacks become events naming the rigid body or root object that was hit.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour
{
	public delegate void OnTrigger(GameObject target);
	public delegate void OnTriggerBye(GameObject target);
	public delegate void OnCollide(GameObject target, Collision col);
	public delegate void OnCollideAgain(GameObject target, Collision col);
	public delegate void OnCollideBye(GameObject target, Collision col);
	public delegate void OnCarDestroy();
	
	public event OnTrigger onTrigger;
	public event OnTriggerBye onTriggerBye;
	public event OnCollide onCollide;
	public event OnCollideAgain onCollideAgain;
	public event OnCollideBye onCollideBye;
	public event OnCarDestroy onCarDestroy;
	
	public bool isTunnel { get; private set; }
	public bool isEthereal { get; private set; }
	
	public static PlayerCar current;
	public static GameObject currentObject;
	public static Transform currentTransform;
	public static Rigidbody currentRigidbody;
	
	public static CarMetaInfo metaInfo;
	public static CarDynamics dynamics;
	public static Drivetrain drivetain;
	public static ExternalCarController externalController;
	public static Arcader arcader;
	public static SoundController sound;

	public string activeController = "axis";
	public string inactiveController = "external";
	
	private Transform myTransform;
	private Rigidbody myRigidbody;
	
	public float distance = 0;
	public Vector3 velocity = Vector3.zero;
	public float speed;
	public float realDistance;
	
	private float lastUpdateTime;
	private float tunnelCeilingHeight = 6.5f;
	
	private float distanceOffset = 0;
	
	private MeshRenderer[] visuals;
	
	void Awake()
	{
		// A second instance destroys its own object. Its OnDestroy still runs, but the current ==
		// this test keeps the first car's statics intact.
		if (current != null) {
			Destroy(gameObject);
			return;
		}
		myTransform = transform;
		myRigidbody = rigidbody;
		
		current = this;
		currentObject = gameObject;
		currentTransform = myTransform;
		currentRigidbody = myRigidbody;
		
		metaInfo = currentObject.GetComponent<CarMetaInfo>();
		dynamics = currentObject.GetComponent<CarDynamics>();
		drivetain = currentObject.GetComponent<Drivetrain>();
		externalController = currentObject.GetComponent<ExternalCarController>();
		arcader = currentObject.GetComponent<Arcader>();
		sound = currentObject.GetComponent<SoundController>();
	}
	
	void Start()
	{
		visuals = gameObject.GetComponentsInChildren<MeshRenderer>();
		GoEthereal(false);
	}
	
	void OnDestroy()
	{
		if (onCarDestroy != null) onCarDestroy();
		if (current == this) {
			current = null;
			currentObject = null;
			currentTransform = null;
			currentRigidbody = null;
			
			metaInfo = null;
			dynamics = null;
			drivetain = null;
			externalController = null;
			arcader = null;
			sound = null;
		}
	}
	
	public static bool IsActive() { return current != null; }
	/// <summary>
	/// Disabling the component also stops FixedUpdate and Update, so distance, speed and isTunnel
	/// freeze at their last values.
	/// </summary>
	public void GoPassive() { Activate(false); enabled = false; }
	/// <summary>
	/// Distance then counts from the current z, so with the car at z 1200 the next distance reads
	/// about 0.
	/// </summary>
	public void ResetDistance() { distanceOffset = myTransform.position.z; }
	
	void FixedUpdate()
	{
		// realDistance adds speed times the step, so it also counts lateral and backward motion.
		// At 20 m/s with a 0.02 s step it grows by 0.4 per call, while distance follows z only.
		distance = myTransform.position.z - distanceOffset;
		velocity = currentRigidbody.velocity;
		speed = velocity.magnitude;
		realDistance += speed * Time.deltaTime;
	}
	
	void Update()
	{
		// The raycast runs at most once per 0.3 s, so isTunnel can lag the car by that long.
		if (Time.time - lastUpdateTime >= 0.3f) {
			CheckIfTunnel();
			lastUpdateTime = Time.time;
		}
	}
	
	void CheckIfTunnel() {
		RaycastHit hit;
		// Casts straight up from one unit above the pivot for 6.5 units. Only Wall-layer geometry
		// up to 7.5 units above the pivot counts as a tunnel ceiling.
		isTunnel = Physics.Raycast(currentTransform.position + Vector3.up, Vector3.up, out hit, tunnelCeilingHeight, (int)MyLayer.Wall);
	}
	
	public void ActivateControls(bool active, bool fullPassive = true)
	{
		if (active) {
			dynamics.SetController(activeController);
		}
		else {
			// Inactive mode zeroes all default inputs and remembers the current controller as
			// lastActive. It always sets useThrottle, and sets the brake, steer and handbrake
			// flags only as fullPassive says.
			externalController.defaultBrake = externalController.defaultThrottle = externalController.defaultSteer = externalController.defaultHandbrake = 0;
			externalController.lastActive = dynamics.carController;
			externalController.useThrottle = true;
			externalController.useBrake = fullPassive;
			externalController.useSteer = fullPassive;
			externalController.useHandbrake = fullPassive;
			dynamics.SetController(inactiveController);
		}
	}
	
	// Designated to start/stop driving
	public void Activate(bool active) {
		ActivateControls(active);
		// Runs after the controller switch, so the full brake lands on whichever controller was
		// just selected.
		dynamics.carController.brakeInput = 1.0f;
	}
	
	/// <summary>
	/// IgnoreLayerCollision is a global physics setting for the two layers, so it outlives this
	/// object; Start calls it with false to restore collisions.
	/// </summary>
	public void GoEthereal(bool ethereal) { isEthereal = ethereal; Physics.IgnoreLayerCollision((int)MyLayerIndex.PlayerCar, (int)MyLayerIndex.Traffic, ethereal); }
	
	public void Show(bool show)
	{
		if (visuals != null) {
			for (int i = 0; i < visuals.Length; i++) if (visuals[i] != null) visuals[i].enabled = show;
		}
	}
	
	public void SetAssist(bool state) { arcader.SetSlipCompensation(state ? arcader.highSlipCompensation : arcader.lowSlipCompensation); }
	
	GameObject GetTarget(Transform colliderTransform) {
		Transform rigidParent = Assets._Common.Scripts.Utils.FindRigidParent(colliderTransform);
		return rigidParent != null ? rigidParent.gameObject : colliderTransform.root.gameObject;
	}
	
	void OnCollisionEnter(Collision col) { if (onCollide != null) onCollide(GetTarget(col.transform), col); }
	void OnCollisionStay(Collision col) { if (onCollideAgain != null) onCollideAgain(GetTarget(col.transform), col); }
	void OnCollisionExit(Collision col) { if (onCollideBye != null) onCollideBye(GetTarget(col.transform), col); }
	
	void OnTriggerEnter(Collider col) { if (onTrigger != null) onTrigger(GetTarget(col.transform)); }
	void OnTriggerExit(Collider col) { if (onTriggerBye != null) onTriggerBye(GetTarget(col.transform)); }
}
