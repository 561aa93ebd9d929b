/*
 * Flies the garage camera from its current pose to one of six marker transforms when the upgrade
 * table raises a mode event for this pedestal's car. OnAnimate records the start pose, the offset
 * to the chosen marker and a start time. Update then eases the position and interpolates the
 * rotation over duration seconds. CameraToPosition is turned off during the flight and is turned
 * back on only after a flight to StartPoint finishes.
 */
using UnityEngine;
using EndlessRace.Cars;
using EndlessRace.Contexts;



public class FlyToPedestalPoint : MonoBehaviour {

	public enum States{
		Paint,Tint,Wheel,Exhaust,Number,Start
	}

	public Transform PaintPoint;
	public Transform TintPoint;
	public Transform WheelPoint;
	public Transform ExhaustPoint;
	public Transform NumberPoint;
	public Transform StartPoint;

	public CameraToPosition CamToPos;
	public Transform Camera3d;
	public string CarName;

	public ViewModelGarage ViewModel;

	public float duration=1.0f;

	/// <summary>
	/// 0 means no flight is running; Update treats any value above float.Epsilon as active.
	/// </summary>
	private float timeStart = 0;
	
	private Vector3 posStart;
	private Vector3 posDiff;
	private Quaternion rotStart;
	private Quaternion rotEnd;
	private States state;

	
	void Reset(){
		InitActions();
		
	}
	void Awake(){
		
		InitActions();
	}

	void InitActions(){
		if(CamToPos==null){
			CamToPos = FindObjectOfType(typeof(CameraToPosition)) as CameraToPosition;
		}
		if (ViewModel == null) {
						ViewModel = FindObjectOfType(typeof(ViewModelGarage)) as ViewModelGarage;
		}
	}

	void Start () {
		
		// All six upgrade-mode events share one handler, which filters by car id.
		ViewModel.RootGarage.UpgradeSelectTableUI.OnExhaustMode +=OnAnimate;
		ViewModel.RootGarage.UpgradeSelectTableUI.OnWheelMode += OnAnimate;
		ViewModel.RootGarage.UpgradeSelectTableUI.OnPaintMode += OnAnimate;
		ViewModel.RootGarage.UpgradeSelectTableUI.OnTintMode += OnAnimate;
		ViewModel.RootGarage.UpgradeSelectTableUI.OnNumberMode += OnAnimate;
		ViewModel.RootGarage.UpgradeSelectTableUI.OnLevelUpgrade += OnAnimate;
	}
	
	void OnAnimate ( int carId ,States target){
		state = target;
		// Only the last character of the name is the pedestal id, so "Pedestal2" gives 2; ids are
		// single digits, and every pedestal receives every event.
		int pivotId = int.Parse(transform.name.Substring(transform.name.Length-1) );
		if (pivotId == carId) {
			// Turned off for the flight; Update turns it on again only after a flight to
			// StartPoint.
			CamToPos.enabled = false;
			posStart = Camera3d.position;
			rotStart = Camera3d.rotation;
			switch(target)
			{
			case States.Paint:
				
				posDiff = PaintPoint.position - posStart;
				rotEnd = PaintPoint.rotation;
				break;
			case States.Tint:
				
				posDiff = TintPoint.position - posStart;
				rotEnd = TintPoint.rotation;
				break;
			case States.Wheel:
				
				posDiff = WheelPoint.position - posStart;
				rotEnd = WheelPoint.rotation;
				break;
				
			case States.Exhaust:
				
				posDiff = ExhaustPoint.position - posStart;
				rotEnd = ExhaustPoint.rotation;
				break;
			case States.Number:
				
				posDiff = NumberPoint.position - posStart;
				rotEnd = NumberPoint.rotation;
				break;
			case States.Start:
				
				posDiff = StartPoint.position - posStart;
				rotEnd = StartPoint.rotation;
				break;
			}
		
			timeStart = Time.time;
		}
	}

	void Update () {
		 if (timeStart > float.Epsilon) {
			var diff = Time.time - timeStart;
			Camera3d.position = Tween.Apply(Tween.QuadEaseInOut,diff , posStart , posDiff , duration);
			// Quaternion.Lerp clamps t to 0..1: with duration 1 and 0.5 s elapsed, the rotation is
			// halfway, and past the end it stays at rotEnd.
			Camera3d.rotation = Quaternion.Lerp(rotStart, rotEnd, (diff / duration));
			// The last frame can overshoot duration; after it the flight stays stopped until the
			// next event.
			if (diff >= duration) {
				timeStart = 0;
				if (state == States.Start) {
					CamToPos.enabled = true;
				}
			}
		}
	}
}
