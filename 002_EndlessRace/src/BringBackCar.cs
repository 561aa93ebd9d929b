using UnityEngine;

public class BringBackCar : MonoBehaviour
{
    public float distance = 30;
    public float timeout = 3;
    public float slowSpeed = 1.0f;
    public float smallAngle = 0.01f;
    public float lowestY = -20;

    public int laneCount = 3;
    public float laneWidth = 4;
    public float rightLane = 12; // assuming that the car's pivot is in the middle of the mesh

    public float respawnPercentage { get; private set; }

    /// <summary>
    /// needRespawn holds the Time.time at which the car first qualified for a respawn. Zero means
    /// no timer is running.
    /// </summary>
    private float needRespawn;
    private Vector3 validPosition;
    private float validDistance;
    private Vector3 validDirection;
    private Vector3 validOrigin;

    public bool CheckRespawnTimer()
    {
        return needRespawn > float.Epsilon;
    }

    public float TimeTillRespawn()
    {
        // Time left on the timer. For example, with timeout 3 and a timer started at 10 s, at 11.5
        // s this returns 1.5.
        return needRespawn > float.Epsilon ? timeout - (Time.time - needRespawn) : 0;
    }

    private void FixedUpdate()
    {
        // problem: after sharp turn, the car could end up flipped or otherwise not on the group
        // can't check whether the car is on the ground, since the player may be in the air

        var distFromValid = 0f;
        RaycastHit hit;
        Vector3 normal;

        Vector3 myUp = PlayerCar.currentTransform.up;
       
        // The ray starts one unit above the pivot so it can still hit ground level with the car.
        // On a miss the car's own up is used, so the tilt test below passes.
        if (Physics.Raycast(PlayerCar.currentTransform.position + Vector3.up, -Vector3.up, out hit, Mathf.Infinity, (int)MyLayer.Road))
            normal = hit.normal;
        else
            normal = myUp;
       
        // The car is stuck if it fell below lowestY, or if it is slower than slowSpeed and either
        // a wheel is off the ground or it is tilted off the ground normal. With smallAngle 0.01
        // the tilt limit is a dot product of 0.99.
        var isStuck = PlayerCar.currentTransform.position.y < lowestY || 
                    PlayerCar.current.speed < slowSpeed && (!PlayerCar.dynamics.EachWheelOnGround() ||
                    Vector3.Dot(myUp, normal) < 1.0f - smallAngle);

        if (Player.lane.goingBack || isStuck)
        {
            // This is how far the car is behind the furthest distance it reached while driving
            // normally.
            distFromValid = validDistance - PlayerCar.current.distance;

            if (distFromValid > distance || isStuck)
            {
                var time = Time.time;

                // Keep the first timestamp. Later frames must not restart the countdown.
                if (needRespawn < float.Epsilon)
                    needRespawn = time;

                if (time - needRespawn >= timeout)
                {
                    Respawn();

                    needRespawn = 0;
                }
            }
            else 
                needRespawn = 0;
        }
        else
        {
            needRespawn = 0;

            // The valid point only ever moves forward. It is recorded only while the car is
            // neither going back nor stuck.
            if (validDistance < PlayerCar.current.distance)
            {
                validPosition = PlayerCar.currentTransform.position;
                validDistance = PlayerCar.current.distance;
                validDirection = Player.lane.dir;
                validOrigin = Player.lane.origin;
            }
        }

        // This is a 0..1 fraction. For example, 15 behind with distance 30 gives 0.5. It is 0
        // whenever the car is not going back or stuck.
        respawnPercentage = Mathf.Clamp(distFromValid, 0.0f, distance) / distance;
    }

    public void Respawn()
    {
        // 1. respawn in the middle of the track
        var newPosition = validPosition;
        var newForward = Player.lane.dir;

        if (validDirection != Vector3.zero)
        {
            newForward = validDirection;

            // project middle of the track onto the infinite line
            Vector3 middle = validOrigin + Vector3.Dot(validDirection, validPosition - validOrigin) * validDirection;

            // also calculate perpendicular vector to the lane line
            var cross = (Player.lane.reverse ? 1 : -1) * Vector3.Cross(validDirection, Vector3.up);

            // Try lanes from rightLane leftwards (offsets 12, 8 and 4 with the defaults). Stop at
            // the first lane where the sweep hits nothing or hits something outside layer 28. If
            // every lane is blocked, the car stays in the last one.
            for (var i = 0; i < laneCount; i++)
            {
                // start with the rightmost lane
                newPosition = middle + cross * (rightLane - i * laneWidth);

                // project on the ground
                RaycastHit hit;
                if (Physics.Raycast(newPosition + 1000 * Vector3.up, -Vector3.up, out hit, Mathf.Infinity, (int)MyLayer.Road))
                    newPosition = hit.point;
                else
                    Debug.Log("Couldn't project the point for respawning the player's car: " + newPosition);

                // set the position and rotation, necessary for the sweep test
                PlayerCar.currentTransform.position = newPosition; ;
                PlayerCar.currentTransform.rotation = Quaternion.LookRotation(newForward, hit.normal);
                
                // check whether this point is actually available
                if (!PlayerCar.currentRigidbody.SweepTest(newForward, out hit) ||
                    hit.transform.gameObject.layer != (int)MyLayerIndex.Obstacles)
                    break;
            }
        }
        // 2. just revert back 
        else
        {
            // LookRotation needs a non-zero forward.
            if (newForward == Vector3.zero)
                newForward = Vector3.forward;
            
            PlayerCar.currentTransform.position = newPosition;
            PlayerCar.currentTransform.rotation = Quaternion.LookRotation(newForward, Vector3.up);
        }
        
        // Zeroing the velocity stops the car carrying the momentum it had before the teleport.
        Player.spawner.GoEthereal();

        PlayerCar.currentRigidbody.velocity = Vector3.zero;
    }
}
