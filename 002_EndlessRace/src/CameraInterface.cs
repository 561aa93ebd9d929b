/*
 * Drives a camera through scripted moves layered over the regular car camera: a timed glide
 * through pairs of point transforms, an orbit around a target, and colour flashes written to a
 * BalanceEffect mask. Every frame it also widens the field of view with the player car's speed.
 * Each scripted move disables the CarCameras component on the same object while it runs. The glide
 * turns that component back on when it ends, and RotateAroundStop turns it back on for the orbit.
 * The two move states live in small structs that record their start time or reset their angle when
 * switched on.
 */
using UnityEngine;
using System.Collections;

public class CameraInterface : MonoBehaviour {
	Camera myCamera;
	Transform myTransform;
	CarCameras carCam;
	
	public BalanceEffect flash;
	public float brightnessMin = 0.0f;
	public float brightnessMax = 10.0f;
	public Vector4 brightnesDef = Vector4.zero;
	public float fovMin = 60.0f;
	public float fovMax = 90.0f;
	public float fovSpeedMin = 10.0f;
	public float fovSpeedMax = 100.0f;
	
	public float camAngle = 35.0f;
		
	// private structures 
	struct FollowPointsData {
		public Transform[] points;
		
		public float t0 {get; private set;}
		bool _state;
		public bool state {
			get { return _state; }
			set {
				_state = value;
				if (_state) {
					t0 = Time.time;
				}
			}
		}
		
		/// <summary>
		/// T is the total glide time; ti is the time spent on each pair of points.
		/// </summary>
		public float T;
		public float ti;
	}
	
	FollowPointsData followPoints = new FollowPointsData();
	
	struct RotateAroundData {
		public Transform target;
		bool _state;
		public bool state {
			get { return _state; }
			set { 
				_state = value; 
				if (_state) {
					angle = 0;
				}
			}
		}
		public float angle {get; private set;}
		public float T;
		
		public void Update(float dt) {
			// Adds a full turn every T seconds; with T = 4 and dt = 0.02, the angle grows by 1.8
			// degrees.
			angle += 360.0f * dt / T;
		}
	}
	
	RotateAroundData rotateAround = new RotateAroundData();
	Coroutine flashRoutine;
	
	void Awake() {
		myCamera = camera;
		myTransform = transform;
		carCam = gameObject.GetComponent<CarCameras>();
	}
	
	void Start() {
	}
	
	/// <summary>
	/// Sets the mask at once and holds it for duration minus fade seconds. It then blends back to
	/// brightnesDef over fade seconds and finishes exactly on it.
	/// </summary>
	IEnumerator ApplyFlashHelper(Vector4 target, float duration, float fade)
	{
		if (flash != null)
		{
			flash.mask = target;
			yield return new WaitForSeconds(duration - fade);
			float t0 = Time.time, val;
			while ((val = Time.time - t0) < fade) {
				flash.mask = Vector4.Lerp(target, brightnesDef, val/fade);
				yield return new WaitForEndOfFrame();
			}
			flash.mask = brightnesDef;
		}
	}
	
	public void ApplyFlash(Vector4 target, float duration, float fade)
	{
		// Stopping the running flash keeps two coroutines from writing the mask at the same time.
		if (flashRoutine != null) StopCoroutine(flashRoutine);
		flashRoutine = StartCoroutine(ApplyFlashHelper(target, duration, fade));
	}
	
	public void SetDimming(bool dim) {
		flash.mask = dim ? new Vector4(-0.1F,-0.1F,-0.1F, 0.0F) : new Vector4(0.0F,0.0F,0.0F, 0.0F);
	}
	
	public void FollowPoints(Transform[] points, float T) {
		if (points == null || points.Length < 2)
			return;
		if (carCam != null)
		{
			carCam.enabled = false;
		}
		myTransform.position = points[0].position;
		myTransform.rotation = points[0].rotation;
		followPoints.points = points;
		followPoints.T = T;
		// Points are used in pairs, first to second, third to fourth, so each pair gets T divided
		// by the pair count. With six points and T = 3, each pair lasts one second; integer
		// division leaves an odd last point unused.
		followPoints.ti = T / (points.Length / 2);
		followPoints.state = true;
	}
	
	public void RotateAround(Transform target, float T) {
		if (carCam != null)
		{
			carCam.enabled = false;
		}

		rotateAround.target = target;
		rotateAround.T = T;
		rotateAround.state = true;
	}
	
	public void RotateAroundStop() {
		rotateAround.state = false;
		
		if (carCam != null)
		{
			carCam.enabled = true;
		}
	}

	void Update() {
		if (followPoints.state) {
			float dt = Time.time - followPoints.t0;
			if (dt < followPoints.T) {
				// calc current t range 
				int i = Mathf.FloorToInt(dt/followPoints.ti);
				float lt = dt/followPoints.ti - i;
				myTransform.position = Vector3.Lerp(followPoints.points[2*i].position, followPoints.points[2*i+1].position, lt);
				myTransform.rotation = Quaternion.Lerp(followPoints.points[2*i].rotation, followPoints.points[2*i+1].rotation, lt);
			}
			else
			{
				followPoints.state = false;
				if (carCam != null)
				{
					carCam.enabled = true;
				}
			}			
		}

		if (rotateAround.state) {
			rotateAround.Update(Time.deltaTime);
			
			// The rotation tilts the offset by camAngle and turns it by the orbit angle, so the
			// camera stays 4.5 units from the target at a fixed elevation.
			Quaternion angle = Quaternion.Euler(-camAngle, rotateAround.angle, 0);
			
			myTransform.position = rotateAround.target.position + 4.5F * (angle * Vector3.forward);
			myTransform.LookAt(rotateAround.target, angle * Vector3.up);
		}
		
		// adjust fov angle 
		myCamera.fieldOfView = fovMin + Mathf.Clamp01((PlayerCar.current.speed - fovSpeedMin)/(fovSpeedMax - fovSpeedMin))*(fovMax-fovMin);
	}
}
