/*
 * Drives the garage camera. Each frame it eases toward the pivot set by SetNewPivot and hides open
 * garage panels while the camera moves fast. Once it settles on a pivot it switches to RotateOver,
 * shows the action buttons and sets the car arrows. In RotateOver, OnPivot turns one-finger drags
 * into short eased orbit coroutines around the pivot's first referenced object, and with no single
 * touch it starts a slow steady drift. The Modes state keeps the easing but skips panel hiding and
 * the arrival switch, and Update relies on the UI contexts that Start caches.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class CameraToPosition : MonoBehaviour {

	public GameObject NewPivot;

	/// <summary>
	/// Pivots listed here get no touch orbiting, even in RotateOver.
	/// </summary>
	public GameObject[] IgnorePivots;

	public ViewModelGarage viewModelGarage;
	public ViewModelGarage ViewModelGarage
	{
		get
		{
			if ( viewModelGarage == null )
				viewModelGarage = FindObjectOfType( typeof( ViewModelGarage ) ) as ViewModelGarage;
			return viewModelGarage;
		}
	}

	public enum States {
		MoveToPosition = 0,
		RotateOver = 1,
		Modes = 2
	};
	public States state;

	public float Smooth = 10;
	/// <summary>
	/// Pitch limits in degrees, enforced by ClampAngle on vertical drags only.
	/// </summary>
	public float MinVerticalRotation = 10;
	public float MaxVerticalRotation = 50;

	private Vector3 previousPos;
	private Vector3 previousAngle;
	
	EndlessRace.Contexts.ActionButtonsContext ActionButtonsUI;
	EndlessRace.Contexts.PlayerCarViewContext PlayerCarUI;
	EndlessRace.Contexts.DriveContext DriveUI;
	EndlessRace.Contexts.UpgradeContext UpgradeUI;

	public GarageCameraController camController;

	/// <summary>
	/// Set in Start to this camera's GameObject, so other code can reach the active camera
	/// statically.
	/// </summary>
	public static GameObject Instance;

	void Start () {
		// Restores normal time scale, since every movement here is scaled by Time.deltaTime.
		Time.timeScale = 1;
		state = States.MoveToPosition;
		ActionButtonsUI = ViewModelGarage.RootGarage.ActionButtonsUI;
		PlayerCarUI = ViewModelGarage.RootGarage.PlayerCarUI;
		DriveUI = ViewModelGarage.RootGarage.DriveUI;
		UpgradeUI = ViewModelGarage.RootGarage.UpgradeUI;
		Instance = gameObject;
		if ( camController == null ) {
			camController = transform.GetComponent<GarageCameraController>();
		}
	}

	void Update () {
		// Speeds come from the change since last frame; previousPos starts at zero, so the first
		// frame usually counts as fast motion.
		Vector3 speed = ( transform.position - previousPos ) / Time.deltaTime;
		previousPos = transform.position;
		Vector3 angleSpeed = ( transform.rotation.eulerAngles - previousAngle ) / Time.deltaTime;
		previousAngle = transform.rotation.eulerAngles;

		if ( NewPivot != null ) {
			if ( state == States.MoveToPosition || state == States.Modes ) {
				// Lerp by deltaTime*Smooth closes a fixed share of the gap each frame: at 60 fps
				// with Smooth 10 that is about 17 percent, so the camera slows as it nears the
				// pivot.
				transform.position = Vector3.Lerp( transform.position, NewPivot.transform.position, Time.deltaTime * Smooth );
                transform.rotation = Quaternion.Lerp( transform.rotation, NewPivot.transform.rotation, Time.deltaTime * Smooth );
			}
		}

		if ( state != States.Modes ) {
			// Squared speed above 10 means about 3.16 units or degrees per second; the action
			// buttons are spared in RotateOver so orbiting does not hide them.
			if ( speed.sqrMagnitude > 10 || angleSpeed.sqrMagnitude > 10 ) {
				if ( DriveUI.IsVisible ) {
					DriveUI.Hide();
				}
				if ( UpgradeUI.IsVisible ) {
					UpgradeUI.Hide();
				}
				if ( state != States.RotateOver ) {
					ActionButtonsUI.Hide();
				}
				if ( ViewModelGarage.RootGarage.CompetitionUI.IsVisible ) {
					ViewModelGarage.RootGarage.CompetitionUI.Hide();
				}
				if ( ViewModelGarage.RootGarage.CompetitionTableUI.IsVisible ) {
					ViewModelGarage.RootGarage.CompetitionTableUI.Hide();
				}
			}
		}

		if ( NewPivot != null ) {
			// Pivots whose name contains the character '0' never reach the arrival step below.
			if ( NewPivot.name.IndexOf('0') < 0 ) {
				// Arrival means within about 0.316 units (0.1 squared) and 0.1 degrees of yaw;
				// this repeats every frame while settled, so the buttons and progress bars are
				// refreshed each frame.
				if ( ( transform.position - NewPivot.transform.position ).sqrMagnitude < 0.1 ) {
					if ( Mathf.Abs( Mathf.DeltaAngle( transform.localRotation.eulerAngles.y, NewPivot.transform.localRotation.eulerAngles.y ) ) < 0.1 ) {
						if ( state != States.Modes ) {
							state = States.RotateOver;
							if ( !ActionButtonsUI.IsVisible ) {
								ActionButtonsUI.Show();
							}
							ViewModelGarage.RootGarage.CarUpgradeProgressBarsUI.UpdateProgressBars();
							// With the cars table hidden no arrows show; at Pivots[1] only the
							// right arrow shows, at the last pivot only the left arrow, and
							// elsewhere both.
							if ( !PlayerCarUI.IsCarsTableVisible ) {
								PlayerCarUI.IsRightArrowVisible = false;
								PlayerCarUI.IsLeftArrowVisible = false;
							} else if ( camController.Pivots[1] == NewPivot ) {
								PlayerCarUI.IsRightArrowVisible = true;
								PlayerCarUI.IsLeftArrowVisible = false;
							} else if ( camController.Pivots[ camController.Pivots.Length - 1 ] == NewPivot ) {
								PlayerCarUI.IsRightArrowVisible = false;
								PlayerCarUI.IsLeftArrowVisible = true;
							} else {
								PlayerCarUI.IsRightArrowVisible = true;
								PlayerCarUI.IsLeftArrowVisible = true;
							}
						}
					}
				}
			}
		}

		// Orbit input is handled only in RotateOver, which the arrival check above sets.
		if ( state == States.RotateOver ) {
			OnPivot( NewPivot );
		}
	}
	
	private void OnPivot( GameObject pivot ) {
		if ( IgnorePivots.Contains( pivot ) )
			return;
		int count = Input.touchCount;

		if (count == 1) {
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) {
				state = States.RotateOver;
				ObjectReferences structure = (ObjectReferences)pivot.transform.GetComponent(typeof(ObjectReferences));
				if (structure != null && structure.GameObjectReferences[0]) {
					Vector3 point = structure.GameObjectReferences[0].transform.position;
					// A horizontal drag of 10 pixels orbits 1.5 degrees around world up, and
					// vertical drag pitches through ClampAngle; both ease in over 0.3 seconds.
					StartCoroutine(RotateObjectByX(point, Vector3.up, 0.15f * t.deltaPosition.x, 0.3f));
					StartCoroutine(RotateObjectByY(point, -transform.right, 0.15f * t.deltaPosition.y, 0.3f));
				} else {
					Debug.LogWarning("Set ObjectReferences on pivot: " + pivot);
				}
			}
		} else {
			// With zero or several touches a new -0.05 degree coroutine starts every frame, and
			// they overlap, so the camera drifts about 0.05 degrees per frame.
			state = States.RotateOver;
			ObjectReferences structure = (ObjectReferences)pivot.transform.GetComponent(typeof(ObjectReferences));
			if (structure != null && structure.GameObjectReferences[0]) {
				Vector3 point = structure.GameObjectReferences[0].transform.position;
				StartCoroutine(RotateObjectByX(point, Vector3.up, -0.05f, 0.3f));
			}
		}

	}
	
	/// <summary>
	/// Applies rotateAmount in total over rotateTime seconds by rotating each frame by the change
	/// in SmoothStep, so the orbit eases in and out; roll is zeroed after every step to keep the
	/// horizon level.
	/// </summary>
	IEnumerator RotateObjectByX( Vector3 point, Vector3 axis, float rotateAmount, float rotateTime ) {
		float step = 0;
		float rate = 1 / rotateTime;
		float smoothStep = 0;
		float lastStep = 0;
		while ( step < 1 ) {
			step += Time.deltaTime * rate;
			smoothStep = Mathf.SmoothStep( 0, 1, step );
			transform.RotateAround( point, axis, rotateAmount * ( smoothStep - lastStep ) );
			lastStep = smoothStep;
			transform.eulerAngles = new Vector3( transform.eulerAngles.x, transform.eulerAngles.y, 0 );
			yield return 0;
		}
		if ( step > 1 ) {
			transform.RotateAround( point, axis, rotateAmount * ( 1 - lastStep ) );
		}
	}

	/// <summary>
	/// Same easing as RotateObjectByX, but the full amount is re-clamped against the current pitch
	/// each frame before that frame's share is taken.
	/// </summary>
	IEnumerator RotateObjectByY( Vector3 point, Vector3 axis, float rotateAmount, float rotateTime ) {
		float step = 0;
		float rate = 1f / rotateTime;
		float smoothStep = 0;
		float lastStep = 0;
		while ( step < 1f ) {
			step += Time.deltaTime * rate;
			smoothStep = Mathf.SmoothStep( 0, 1, step );
			transform.RotateAround( point, axis, ClampAngle( rotateAmount ) * ( smoothStep - lastStep ) );
			lastStep = smoothStep;
			transform.eulerAngles = new Vector3( transform.eulerAngles.x, transform.eulerAngles.y, 0 );
			yield return 0;
		}
		if ( step > 1 ) {
			transform.RotateAround( point, axis, ClampAngle( rotateAmount ) * ( 1 - lastStep ) );
		}
	}

	/// <summary>
	/// Keeps current pitch minus angle within MinVerticalRotation..MaxVerticalRotation; for example
	/// pitch 20, angle 15 and min 10 give 5 &lt; 10, so angle becomes 10 and pitch ends at 10.
	/// </summary>
	float ClampAngle( float angle ) {
		if ( transform.rotation.eulerAngles.x - angle < MinVerticalRotation ) {
			angle = transform.rotation.eulerAngles.x - MinVerticalRotation;
		} else if ( transform.rotation.eulerAngles.x - angle > MaxVerticalRotation ) {
			angle = transform.rotation.eulerAngles.x - MaxVerticalRotation;
		}
		return angle;
	}

	public void SetMoveToPosState() {
		state = States.MoveToPosition;
	}
	
	public void SetState( States s ) {
		state = s;
	}
	
	public void SetNewPivot( GameObject p ) {
		NewPivot = p;
	}
}
