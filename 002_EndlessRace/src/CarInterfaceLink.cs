/*
 * Keeps this object at the player car's position and turns its yaw toward the car's yaw, leaving
 * its own pitch and roll. The turn speed starts at angularSpeed and grows by angularAccel per
 * second while the gap stays above angleThreshold. Start disables the component when there is no
 * car transform.
 */
using UnityEngine;

public class CarInterfaceLink : MonoBehaviour
{
    public Transform reference;

    public float angularSpeed = 30f;
    public float angularAccel = 10f;
    public float angleThreshold = 0.01f;

    private float movSpeed;
    private Transform myTransform;
    private Vector3 r;

    private void Awake()
    {
        myTransform = transform;
    }

	private void Start()
    {
        reference = PlayerCar.currentTransform;

        if (reference == null)
            enabled = false;
	}

	private void Update ()
    {
        myTransform.position = reference.position;

        r = myTransform.eulerAngles;

        float a = r.y;
        float b = reference.eulerAngles.y;

        float delta = Mathf.DeltaAngle(a, b);

        // Speed drops to zero once aligned, so each new turn starts again at angularSpeed, e.g. 30
        // degrees per second, then 40 after one second.
        if (Mathf.Abs(delta) > angleThreshold)
        {
            if (movSpeed < float.Epsilon)
                movSpeed = angularSpeed;

            movSpeed += angularAccel * Time.deltaTime;
        }
        else
            movSpeed = 0;

        r.y = Mathf.MoveTowardsAngle(a, b, Time.deltaTime * movSpeed);

        myTransform.eulerAngles = r;
	}
}
