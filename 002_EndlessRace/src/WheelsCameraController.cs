/*
 * Camera control for the wheels pedestal. When rotation starts, it picks a spin direction from the
 * camera's yaw relative to the pedestal's left point. While rotating, it slows the pedestal as the
 * camera nears the left or right point and stops it within one degree.
 */
using UnityEngine;

public class WheelsCameraController : BaseUpgradesCameraController
{
	private Transform LPoint;
	private Transform RPoint;
	public string LPointName = "LPoint";
	public string RPointName = "RPoint";

	private void Start()
	{
		if (this.Pedestals.Length == 0)
		{
			Debug.LogWarning("Fill RotateObjects  in ExhaustCameraController");
		}
	}

	public override void InitRotating()
	{
		base.InitRotating();
		// Both named child points must exist under the current pedestal.
		LPoint = currentPedestal.transform.Find(LPointName);
		RPoint = currentPedestal.transform.Find(RPointName);
		float yawFromLPoint = Mathf.DeltaAngle(LPoint.eulerAngles.y, base.Camera3d.transform.eulerAngles.y);
		// DeltaAngle lies in -180..180; camera yaw 30 with LPoint at 0 gives 30 and spins about
		// up, while -30 spins about down.
		if (0f <= yawFromLPoint && yawFromLPoint <= 180f)
		{
			pedestalRotate.SetRotationDir(Vector3.up);
		}
		else
		{
			pedestalRotate.SetRotationDir(Vector3.down);
		}
	}

	protected override void HandleRotateState()
	{
		base.HandleRotateState();
		// The gap is taken the short way round, so 359 against 1 gives 2.
		float leftAngle = Mathf.Abs(Mathf.DeltaAngle(LPoint.transform.rotation.eulerAngles.y, this.YCamAngle));
		float rightAngle = Mathf.Abs(Mathf.DeltaAngle(RPoint.transform.rotation.eulerAngles.y, this.YCamAngle));
		base.SlowDownPedestalRotation(leftAngle);
		base.SlowDownPedestalRotation(rightAngle);
		// Zeroing speed within one degree of either point holds the pedestal at that point.
		if (leftAngle < 1f || rightAngle < 1f)
		{
			pedestalRotate.RotationSpeed = 0f;
		}
	}
}
