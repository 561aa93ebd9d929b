/*
 * Spins the pedestal of the selected car in the upgrades screen through a three-state cycle.
 * InitRotating picks the pedestal, records the camera yaw and sets the pedestal speed.
 * RevertInitialPedestalRotation restores the pedestal's initial speed. Update calls the
 * HandleRotateState hook while rotating and returns from Reverting to Initial on the next frame.
 */
using UnityEngine;

public class BaseUpgradesCameraController : MonoBehaviour
{
	protected enum States
	{
		Initial,
		Rotating,
		Reverting
	}
	
	public Camera Camera3d;
	public GameObject[] Pedestals;
	public float PedestalRotationAcceleration = 100;

	public float slowDownFactor = 0.05f;

	protected float YCamAngle;
	protected GameObject currentPedestal;
	protected bool IsRotate;
	protected RotateObject pedestalRotate;
	protected States state;

	public virtual void InitRotating()
	{
		int carId = ViewModelGarage.Instance.RootGarage.PlayerCarUI.SelectedCar.Id;
		// Car ids are 1-based, so id 1 maps to Pedestals[0].
		currentPedestal = Pedestals[carId - 1];
		pedestalRotate = currentPedestal.GetComponent<RotateObject>();
		state = States.Rotating;
		YCamAngle = Camera3d.transform.rotation.eulerAngles.y;
		pedestalRotate.SetSpeed(PedestalRotationAcceleration);
	}

	public void RevertInitialPedestalRotation()
	{
		// Acts only from Rotating, so a call before InitRotating never touches the still-null
		// pedestalRotate.
		if (state == States.Rotating)
		{
			pedestalRotate.SetSpeed(pedestalRotate.InitRotationSpeed);
			state = States.Reverting;
		}
	}

	protected virtual void Update()
	{
		if (state == States.Rotating)
		{
			HandleRotateState();
		}

		if (state == States.Reverting)
		{
		}

		if (state == States.Reverting)
		{
			state = States.Initial;
		}

	}

	protected virtual void HandleRotateState()
	{
				
	}

	protected void SlowDownPedestalRotation(float angle)
	{
		// Each call cuts speed by slowDownFactor of itself, e.g. 100 at 0.05 becomes 95.
		if (angle > 0 && angle < 40 && pedestalRotate.RotationSpeed > 5)
		{
			pedestalRotate.RotationSpeed -= pedestalRotate.RotationSpeed * slowDownFactor;
		}
	}
}
