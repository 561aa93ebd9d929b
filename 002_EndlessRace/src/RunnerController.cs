/*
 * Drives a runner car that paces the player. Each frame it sets its motor's speed limit from the
 * player's speed plus an offset chosen by distance, drops bonus objects while the player is close,
 * and pulses two sets of lights whose size grows with distance. Once the player has come within
 * RunnerMinDistance the runner holds back less, and after its bonuses run out, or once the player
 * has approached and then fallen beyond RunnerMaxDistance, it pulls away.
 */
using UnityEngine;

public class RunnerController : MonoBehaviour
{
    public GameObject BonusObject;
    public float BonusSpawnTimeout = 0.5f;
    public int BonusesCount = 50;
    public float RunnerMinDistance = 50f; 
    public float RunnerMaxDistance = 150f;
    public float RunnerBonusSpawnDistance = 65f;

    public float RunnerSpeedCoef = 0.7f;
    public float MinRunnerSpeed = 80f;
    public float SpeedDiffCoef = 3.6f;

    public TrackAIDriverController curTrack;

    float curTime;
    private bool RunnerApproached = false;
    private TrafficMotor motor;
    public GameObject[] lightsLeft;
    public GameObject[] lightsRight;

    void Awake()
    {
        motor = gameObject.GetComponent<TrafficMotor>();
    }

    void OnEnable()
    {
        // Re-enabling restores the full bonus count and stops the body, so each run starts fresh.
        BonusesCount = 50;
        gameObject.rigidbody.velocity = Vector3.zero;
        RunnerApproached = false;
    }

    void Update()
    {
        motor.accel = 40f;
        motor.maxAccel = 40f;
        curTime += Time.deltaTime;
        float distance = Vector3.Distance(transform.position, PlayerCar.current.transform.position); 

        ScaleLights(distance);

        // curTime resets whenever the other conditions pass, even with no BonusObject set.
        if (distance < RunnerBonusSpawnDistance && curTime >= BonusSpawnTimeout && BonusesCount > 0)
        {
            curTime = 0f;
            if(BonusObject != null)
            {
                var bonus = (GameObject) Instantiate(BonusObject);
                if(curTrack != null)
                {
                    bonus.transform.parent = curTrack.transform;
                }
                bonus.transform.position = gameObject.transform.position;
                bonus.transform.rotation = gameObject.transform.rotation;
                BonusesCount--;
            }
        }

        // Reads as BonusesCount <= 0, or approached and now beyond RunnerMaxDistance;
        // RunnerSpeedCoef is overwritten every frame before use.
        if (BonusesCount <= 0 || RunnerApproached && distance > RunnerMaxDistance)
        {
            RunnerSpeedCoef = 150f;
        }
        else if (distance < RunnerMinDistance)
        {
            RunnerSpeedCoef = 50f;
            RunnerApproached = true;
        }
        else if( RunnerApproached)
            {
            RunnerSpeedCoef = -40f;
        }
        else 
        {
            RunnerSpeedCoef = -30f;
        }

        // With SpeedDiffCoef 3.6 and the player at 30, the limit is 108 plus the offset; with -30
        // that is 78, raised to MinRunnerSpeed 80.
        float speedLimit = PlayerCar.current.speed * SpeedDiffCoef + RunnerSpeedCoef;
        motor.speedLimit = speedLimit <= MinRunnerSpeed ? MinRunnerSpeed : speedLimit;
    }

    void ScaleLights(float distance)
    {
        float minDistance = 30f;
        float maxDistance = 150f;
        float minScale = 2f;
        float maxScale = 5f;

        float scale = 0;
        float scalefactor = 40f;
        float scaleOffset = -50f;
        if (distance <= minDistance)
        {
            scale = minScale;
        }
        else if (distance >= maxDistance)
        {
            scale = maxScale;
        }
        else
        {
            // Linear between the clamps and continuous with them: 30 gives 2, 150 gives 5, 70
            // gives 3.
            scale = (distance-scaleOffset)/scalefactor;
        }
        // A pulse of up to 0.7 added on the left and subtracted on the right, so the two sides
        // alternate.
        float sinArg = Mathf.Sin(Time.time * 10f) * 0.7f;
        for (int i=0; i<lightsLeft.Length; i++)
        {
            lightsLeft[i].transform.localScale = new Vector3(scale+sinArg, scale+sinArg, 1);
        }

        for (int i=0; i<lightsRight.Length; i++)
        {
            lightsRight[i].transform.localScale = new Vector3(scale-sinArg, scale-sinArg, 1);
        }
    }
}
