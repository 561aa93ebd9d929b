/*
 * Moves a traffic car either kinematically along the road or by its rigidbody, and spins the wheel
 * meshes to match. While kinematic it integrates its own speed, snaps to road found by a downward
 * raycast and keeps the rigidbody asleep. When no road is hit it hands its speed to the rigidbody,
 * then reads speed back from physics each frame.
 */
using UnityEngine;

public class TrafficWheels : MonoBehaviour {

    public float wheelRadius = 0.3f;
    public float suspensionDistance = 0.1f;

    public float accel;
    public float brake;
    public float steer;

    private Transform myTransform = null;
    private Rigidbody myRigidbody = null;
    public Transform flw = null;
    public Transform frw = null;
    public Transform rlw = null;
    public Transform rrw = null;
    private Vector3 position = Vector3.zero;

    public bool kinematic = true;
    public bool sleeping = false;

    private void Awake()
    {
        myTransform = transform;
        myRigidbody = rigidbody;
    }

    /// <summary>
    /// Signed speed along the car's forward axis; negative means moving backwards.
    /// </summary>
    public float velocity { get; private set; }

    private void OnEnable()
    {
        kinematic = true;
        // Integration restarts from wherever the object is when re-enabled.
        position = myTransform.position;
    }

    private void Update()
    {
        float delta = Time.deltaTime;
        bool sleepingLast = sleeping;
        sleeping = false;

        if (kinematic)
        {
            // Braking counts double against acceleration; the clamp keeps braking from driving
            // speed below zero.
            velocity += 0.01f * (accel - 2f * brake) * delta;
            if (brake > accel && velocity < 0f)
            {
                velocity = 0f;
            }
            position += myTransform.forward * velocity * delta;

            RaycastHit hit;
            // The ray starts one wheel radius above the predicted position and reaches
            // suspensionDistance below it, hitting only the Road layer.
            if (Physics.Raycast(position + wheelRadius * Vector3.up, -Vector3.up, out hit, wheelRadius + suspensionDistance, (int)MyLayer.Road))
            {
                sleeping = true;
                myRigidbody.Sleep();
                position = hit.point;
                myTransform.position = position;
                // Tilt to the road normal, then yaw by 10 degrees per second per unit of steer.
                myTransform.localRotation = Quaternion.FromToRotation(Vector3.up, hit.normal) * Quaternion.Euler(0f, myTransform.localEulerAngles.y + 10f * steer * delta, 0f);
            }
        }
        
        if (!sleeping)
        {
            // On the first frame off the road the kinematic speed becomes the rigidbody velocity,
            // so motion carries over.
            if (sleepingLast && !sleeping)
            {
                myRigidbody.velocity = velocity * myTransform.forward;
            }
            else
            {
                position = myTransform.position;

                // not using myRigidbody.velocity.sqrMagnitude so we can get negative speeds (for reverse motor)
                velocity = Mathf.Sign(Vector3.Dot(myTransform.forward, myRigidbody.velocity)) * myRigidbody.velocity.magnitude;
            }
        }

        // Degrees turned are distance over wheel circumference times 360: velocity 10, delta 0.02
        // and radius 0.3 give 0.2 / 1.885 × 360 ≈ 38.
        float rotation = 360f * delta * velocity / (2f * Mathf.PI * wheelRadius);
        frw.Rotate(rotation, 0f, 0f);
        // Every other wheel copies the front-right wheel's world rotation.
        flw.rotation = rlw.rotation = rrw.rotation = frw.rotation;
    }
}
