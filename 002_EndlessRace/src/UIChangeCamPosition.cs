/*
 * A button that toggles the car camera and swaps interfaces to match: any camera other than Normal
 * activates FlatInterface and deactivates DefaultInterface, and Normal does the reverse.
 */
using UnityEngine;

public class UIChangeCamPosition : MonoBehaviour
{
    public GameObject FlatInterface;
    public GameObject DefaultInterface;
    public CarCamerasController camController;

    void Reset()
    {
        camController = FindObjectOfType(typeof(CarCamerasController)) as CarCamerasController;
    }

    void Start()
    {
        // Without a controller, clicks and camera changes do nothing; Reset fills it only when the
        // component is added or reset in the editor.
        if (camController != null)
        {
            camController.onCameraChange += OnCameraChange;
        }
    }

    void OnCameraChange(CarCamerasController.Type newCamera)
    {
        if (newCamera == CarCamerasController.Type.Normal)
        {
            SetFlatActve(false);
        }
        else
        {
            SetFlatActve(true);
        }
    }
    
    void OnClick()
    {
        if (camController != null)
        {
            camController.ToggleCamera();
        }
	}

    void SetFlatActve(bool active)
    {
        if (FlatInterface != null)
        {
            FlatInterface.SetActive(active);
        }

        if (DefaultInterface != null)
        {
            DefaultInterface.SetActive(!active);
        }
    }
}
