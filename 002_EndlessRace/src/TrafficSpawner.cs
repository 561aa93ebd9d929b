/*
 * Spawns AI traffic on the track segment ahead of the player on a random timer, in bursts of six
 * cars with random speed limits, capped by a global car count. In free-ride mode a second random
 * timer schedules a runner: when it fires, a static flag blocks all other spawning for a fixed
 * wait. After the wait the runner spawns and both timers restart.
 */
using UnityEngine;

public class TrafficSpawner : MonoBehaviour
{
    public float spawnTimeoutMin = 4.0f;
    public float spawnTimeoutMax = 8.0f;

    public float spawnRunnerTimeoutMin = 10.0f;
    public float spawnRunnerTimeoutMax = 900.0f;

    private float nextTimeout;
    private float curTime;

    private float nextSpawnRunnerTimeout;
    private float curSpawnRunnerTime;

    /// <summary>
    /// Seconds that normal spawning stays blocked after the runner timer fires, before the runner
    /// itself appears.
    /// </summary>
    private float spawnRunnerRestrictSpawnTime = 50.0f;
    private float curRestrictSpawnTime = 0.0f;

    public int carsMaxCount = 30;

    public float minSpeed = 60.0f;
    public float maxSpeed = 80.0f;

    /// <summary>
    /// Static, so SimpleSpawn and every spawner share one pending-runner block; Update sets it and
    /// clears it.
    /// </summary>
    public static bool RestrictSpawnBeforeRunner = false;

    private void SimpleSpawn(GameObject track, bool reversed, bool spawnRunner)
    {
        // With carsMaxCount 30, a call made while 30 cars exist returns without spawning.
        if (TrackAIDriverController.carsCount + 1 > carsMaxCount) return;

        var driver = track.GetComponent<TrackAIDriverController>();

        // In free ride nothing spawns while a runner is on the track or pending; Update clears the
        // flag before its runner spawn so that call gets through.
        if (Player.mode.currentMode == GameMode.CurrentMode.FreeRide &&
            (TrackAIDriverController.IsRunnerOnTrack || RestrictSpawnBeforeRunner))
        {
            return;
        }

        GameObject agent;
        if (spawnRunner)
        {
            agent = driver.SpawnRunner();
            Player.manager.RunnerAppeared();
        }
        else
        {
            agent = reversed ? driver.SpawnReverse() : driver.Spawn();
        }

        // A spawn call may return null, so only a spawned agent gets a random speed limit between
        // minSpeed and maxSpeed.
        if (agent != null)
            agent.GetComponent<TrafficMotor>().speedLimit = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }

    private void ResetTimer()
    {
        curTime = 0;
        nextTimeout = UnityEngine.Random.Range(spawnTimeoutMin, spawnTimeoutMax);
    }

    private void ResetRunnerTimer()
    {
        curSpawnRunnerTime = 0.0f;
        nextSpawnRunnerTimeout = UnityEngine.Random.Range(spawnRunnerTimeoutMin, spawnRunnerTimeoutMax);
    }

    private void Update()
    {
        curTime += Time.deltaTime;

        curSpawnRunnerTime += Time.deltaTime;

        if (Player.mode.currentMode == GameMode.CurrentMode.FreeRide)
        {
            if (RestrictSpawnBeforeRunner)
            {
                curRestrictSpawnTime += Time.deltaTime;

                // Once the wait ends the runner spawns and both timers restart, so traffic and the
                // next runner countdown begin fresh.
                if (curRestrictSpawnTime >= spawnRunnerRestrictSpawnTime)
                {
                    RestrictSpawnBeforeRunner = false;
                    SimpleSpawn(Player.terrain.FrontSegment(), false, true);
                    curRestrictSpawnTime = 0.0f;
                    ResetRunnerTimer();
                    ResetTimer();
                    return;
                }
                // While the runner is pending, the traffic timer is skipped entirely.
                return;
            }
            else
            {
                // A timeout of zero or less means no timeout has been drawn yet, as on the first
                // frame, so one is drawn now.
                if (nextSpawnRunnerTimeout <= 0.0f)
                {
                    ResetRunnerTimer();
                }

                if (curSpawnRunnerTime >= nextSpawnRunnerTimeout)
                {
                    RestrictSpawnBeforeRunner = true;
                    ResetRunnerTimer();
                    return;
                }
            }
        }

        // Same lazy start for the traffic timer: the first frame only draws a timeout and spawns
        // nothing.
        if (nextTimeout <= 0)
        {
            ResetTimer();
            return;
        }

        if (curTime < nextTimeout) return;

        ResetTimer();

        // Each burst: three cars forward, two reversed, and one matching the player's lane
        // direction, each still subject to the car cap.
        SimpleSpawn(Player.terrain.FrontSegment(), false, false);
        SimpleSpawn(Player.terrain.FrontSegment(), false, false);
        SimpleSpawn(Player.terrain.FrontSegment(), false, false);

        SimpleSpawn(Player.terrain.FrontSegment(), true, false);
        SimpleSpawn(Player.terrain.FrontSegment(), true, false);

        SimpleSpawn(Player.terrain.FrontSegment(), Player.lane.reverse, false);
    }
}
