/*
 * Copies a target camera's field of view onto this object's camera every frame.
 */
using UnityEngine;

public class CarUICameraSync : MonoBehaviour
{
    public Camera targetCamera;

    private Camera myCamera;

    void Awake()
    {
        myCamera = camera;
    }

    void Update()
    {
        myCamera.fieldOfView = targetCamera.fieldOfView;
    }
}
