/*
 * Sets the state of a CameraToPosition component. A click applies the state chosen in the
 * inspector, and two public methods force MoveToPosition or Modes.
 */
using EZData;
using UnityEngine;

public class SwitchCameraSurvayModeModel : MonoBehaviour
{
	public CameraToPosition camToPos;

	public CameraToPosition.States state;

	private void OnClick()
	{
		if (camToPos != null)
		{
			camToPos.SetState(state);
		}
	}

	private void Reset()
	{
		camToPos = (FindObjectOfType(typeof(CameraToPosition)) as CameraToPosition);
	}

	public void SwitchToMoveToPosition()
	{
		camToPos.SetState(CameraToPosition.States.MoveToPosition);
	}

	public void SwitchToModes()
	{
		camToPos.SetState(CameraToPosition.States.Modes);
	}

	private static SwitchCameraSurvayModeModel _instance = null;

	public static SwitchCameraSurvayModeModel Instance
	{
		get
		{
			if (_instance == null)
			{
				// The lookup is cached after the first non-null result; while none exists, each
				// access searches the scene again.
				_instance = (FindObjectOfType(typeof(SwitchCameraSurvayModeModel)) as SwitchCameraSurvayModeModel);
			}
			return _instance;
		}
	}
}
