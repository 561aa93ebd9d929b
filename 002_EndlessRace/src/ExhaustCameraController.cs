using UnityEngine;

/// <summary>
/// Spins the current pedestal until the car faces the camera's Y angle, then stops it.
/// </summary>
public class ExhaustCameraController : BaseUpgradesCameraController {


	void Start(){
		
		if(Pedestals.Length == 0){
			Debug.LogWarning("Fill RotateObjects  in ExhaustCameraController");
		}
	}

	public override void InitRotating(){
		base.InitRotating();
		float diff = Mathf.DeltaAngle(currentPedestal.transform.eulerAngles.y, Camera3d.transform.eulerAngles.y);
		// Chooses the spin direction from the signed yaw gap taken the short way round, e.g. a gap
		// of 90 spins up and a gap of 270 (-90) spins down.
		if(diff >= 0 && diff <= 180){
			pedestalRotate.SetRotationDir(Vector3.up);
		}else{
			pedestalRotate.SetRotationDir(Vector3.down);
		}
	}

	protected override void HandleRotateState (){
		base.HandleRotateState ();
		float diff = Mathf.Abs(Mathf.DeltaAngle(currentPedestal.transform.rotation.eulerAngles.y, YCamAngle));
		SlowDownPedestalRotation(diff);
		// Within 1 degree the pedestal stops.
		if(diff<1){
			pedestalRotate.RotationSpeed =0;
		}
	}

	protected override void Update (){
		base.Update ();
	}
}
