/*
 * Detects when the player car leaves the ground. It starts disabled and, after the countdown's go
 * event, subscribes to the car's road collision callbacks. Each physics step then counts a jump
 * only when no wheel touches the ground and the body is not touching the road. State changes raise
 * onJump, and while airborne lastLength holds the distance covered since takeoff.
 */
using UnityEngine;

public class JumpWatcher : MonoBehaviour
{
    public delegate void OnJump(bool status);

    public float lastJump = 0.0f;
    public float jumpsTimeout = 1.0f;

    private bool colliding;

    public event OnJump onJump;

    // unfortunate hack, but only for 1.0f seconds
    public bool jump { get; private set; }
    public float lastPoint { get; private set; }
    public float lastLength { get; private set; }
    
    private void Start()
    {
        enabled = false;

        Player.countdown.onGo += Initialize;
    }

    private void Initialize()
    {
        PlayerCar.current.onCollide += delegate(GameObject target, Collision col)
        {
            if (col.gameObject.layer == (int)MyLayerIndex.Road)
                colliding = true;
        };

        PlayerCar.current.onCollideBye += delegate(GameObject target, Collision col)
        {
            if (col.gameObject.layer == (int)MyLayerIndex.Road)
                colliding = false;
        };

	    enabled = true;
    }

    private void FixedUpdate()
    {
        bool wasJumping = jump;
        jump = !PlayerCar.dynamics.AnyWheelOnGround();
        jump &= !colliding;

        if (wasJumping != jump)
        {
            var currentTime = Time.time;

            if (jump)
            {
                // A takeoff within jumpsTimeout of the last landing or rejected takeoff is
                // dropped, and the rejection restarts that window. While the car stays airborne,
                // every step repeats the rejection. For example, a landing at 10.0 and takeoff at
                // 10.4 with a timeout of 1 raises no event for that flight.
                if (currentTime - lastJump < jumpsTimeout)
                {
                    lastJump = currentTime;
                    jump = false;
                    return;
                }

                lastPoint = PlayerCar.current.realDistance;
            }
            else
                lastJump = currentTime;

            if (onJump != null)
                onJump(jump);
        }

        if (jump)
            lastLength = PlayerCar.current.realDistance - lastPoint;
    }
}
