/*
 * Keeps a flattened copy of every new terrain segment's center line. Each physics step it finds
 * the line piece whose z span contains the player car, and that piece gives the lane direction
 * dir. From it the code sets reverse by which side of the line the car is on, and it can add a
 * sideways force that turns a car running straight toward the lane. A fork sets a count of
 * segments to skip, and entering higher-numbered segments counts it down. Until the count reaches
 * zero, no direction is computed.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(InfiniteTerrain))]
public class PlayerLane : MonoBehaviour {
    Vector3 curpos;
    /// <summary>
    /// The search below only matches consecutive points whose z rises past the car's z.
    /// </summary>
    List<Vector3> center = new List<Vector3>();
    int currentSegment = -1;
    
    /// <summary>
    /// While this is above zero, FixedUpdate clears dir and returns early, so no lane, reverse
    /// update or pulling happens.
    /// </summary>
    int skipSegs = 0;

    public bool reverse { get; private set; }
    public bool goingBack { get; private set; }
    public Vector3 origin { get; private set; }
    public Vector3 target { get; private set; }

    float lastValue = 0;
    CarDynamics dynamics;

    public bool forwardPulling = true;
    public float pullingStength = 0.8f;
    public float pullingAttack = 0.75f;
    /// <summary>
    /// Rises toward 1 at pullingAttack per second while the pulling conditions hold, and drops to 0
    /// when any of them fails. At 0.75, a full ramp takes about 1.3 s.
    /// </summary>
    float pullingCoef = 1;
    public bool allowPulling = true;

    public float dampingCoefficient = 0.15f;

    void Awake() {
        InfiniteTerrain terrain = gameObject.GetComponent<InfiniteTerrain>();

        if (terrain == null) {
            Debug.Log("Could't get the infinite terrain for processing reverse line");
        }
        else {
            terrain.onNewSegment += OnNewSegment;
        }

        terrain.onSegmentChange += OnSegmentChange;
        TerrainFork.onFork += OnFork;
        origin = target = Vector3.zero;
    }

    void Start() { dynamics = PlayerCar.current.GetComponent<CarDynamics>(); }

    void OnDestroy() { TerrainFork.onFork -= OnFork; }

    void OnNewSegment(GameObject segment) {
        CenterLine lines = segment.GetComponent<CenterLine>();

        if (lines == null) {
            Debug.LogWarning("No center line for " + segment);
            return;
        }

        for (int i = 0; i < lines.points.Length; i += 1) {
            Vector3 v = lines.points[i].position;
            v.y = 0;
            center.Add(v);
        }
    }

    void OnSegmentChange(int index, GameObject segment) {
        if (index > currentSegment) {
            // Only an index above the highest one seen counts, so going back to a lower segment
            // changes neither value.
            if (skipSegs > 0) skipSegs -= 1;
            currentSegment = index; 
        }
    }

    void OnFork(int segment, TerrainFork forkData) {
        reverse = forkData.direction == TerrainFork.LaneDirection.Reverse;
        // Zeroing both points makes the next step search again, because no z lies in the empty
        // span (0, 0].
        origin = target = Vector3.zero;
        skipSegs = forkData.skipSegments;
    }

    public Vector3 dir { get; private set; }
    void FixedUpdate() {
        goingBack = PlayerCar.current.velocity.z < -0.1f;

        if (skipSegs > 0) {
            dir = Vector3.zero;
            return;
        }

        curpos = PlayerCar.currentTransform.position;
        curpos.y = 0;

        // The cached piece is reused while the car's z stays in (origin.z, target.z]. Otherwise
        // every pair is scanned from the start.
        if (!(origin.z < curpos.z && curpos.z <= target.z)) {
            bool found = false;

            for (int i = 0; i < center.Count - 1; i += 1) {
                if (center[i].z < curpos.z && curpos.z <= center[i + 1].z) {
                    origin = center[i];
                    target = center[i + 1];
                    found = true;
                    break;
                }
            }

            if (!found) {
                origin = target = Vector3.zero;
                dir = Vector3.zero;
            }
            else {
                dir = (target - origin).normalized;
            }
        }

        // The sign of the cross product gives the side. With the line heading +z, a car at
        // negative x gives y = -1 and counts as reverse. A zero line gives 0, and reverse is
        // false.
        if (Vector3.Cross(target - origin, curpos - origin).y < 0) {
            reverse = true;
        }

        else {
            reverse = false;
        }

        
        // Inside FixedUpdate, Time.deltaTime returns the fixed step length.
        pullingCoef = Mathf.Clamp01(pullingCoef + Time.deltaTime * pullingAttack);
        
        if (
            allowPulling &&
            forwardPulling && 
            dynamics.AllWheelsOnGround() && 
            dir != Vector3.zero && 
            Mathf.Abs(dynamics.carController.steerInput) < 0.1f &&
            Vector3.Dot(PlayerCar.currentTransform.forward, dir) > 0
        ) {
            // New approach, where you should angle the car for pulling to take place
            float sign = Mathf.Sign(Vector3.Cross(PlayerCar.currentTransform.forward, dir).y);
            float angle = Vector3.Angle(PlayerCar.currentTransform.forward, dir);

            // The force grows with the square of the heading error. At 5 degrees, a full ramp and
            // 30 m/s or more, it is 0.8 × 25 × 100 = 2000.
            float dv = pullingStength * pullingCoef * angle * angle * 100 * Mathf.Clamp01(PlayerCar.current.speed / 30.0f);
            // The force is applied sideways 3 units ahead of the car, less 15% of the last pulling
            // step's value: 2000 - 0.15 × 2000 = 1700. sign turns the nose toward dir.
            PlayerCar.currentRigidbody.AddForceAtPosition(
                sign * (dv - dampingCoefficient * lastValue) * PlayerCar.currentTransform.right,
                PlayerCar.currentTransform.position + 3 * PlayerCar.currentTransform.forward
            );
            lastValue = dv;
        }
        else {
            pullingCoef = 0;
        }
    }

    public void SetAssist(bool state) {
        forwardPulling = state;
    }
}
