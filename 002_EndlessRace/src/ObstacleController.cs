/*
 * Obstacle spawn point. Start rolls spawnRate percent and, if the roll passes and obstacles exist,
 * schedules Spawn after 1–5 seconds. Either way it raises onSpawn once with the outcome, so linked
 * ItemControllers can stand down or spawn. Spawn places a random obstacle here and adds
 * excludePoints to the nearest TrafficLanes.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    public delegate void OnSpawn(bool spawned);
    public event OnSpawn onSpawn;

    public bool spawned = false;
    
	public int			spawnRate = 50;
	public GameObject[] obstacles;

    public Vector2[]    excludePoints;

    public bool         laneReverse;

    void Start()
    {
        spawned = false;

        if (UnityEngine.Random.Range(0, 100) < spawnRate && obstacles != null && obstacles.Length > 0)
        {
            Invoke("Spawn", UnityEngine.Random.Range(1f, 5f));
            // Set before the delayed Spawn runs, so listeners treat the point as taken from the
            // start.
            spawned = true;
        }

        if (onSpawn != null)
        {
            onSpawn(spawned);
        }
    }

	void Spawn()
	{
        Transform t = transform;
        GameObject o = Instantiate(obstacles[UnityEngine.Random.Range(0, obstacles.Length)], t.position, Quaternion.identity) as GameObject;

        o.transform.parent = t;

        // exclude points
        if(excludePoints != null)
        {
            TrafficLanes[] componentLanes = null;

            Transform pWalker = t;
            // Walks up from this transform to the first object that carries TrafficLanes
            // components.
            do
            {
                if (pWalker != null)
                {
                    componentLanes = pWalker.GetComponents<TrafficLanes>();
                }
                pWalker = pWalker.parent;
            }
            while (pWalker != null && (componentLanes == null || componentLanes.Length == 0));

            for(int c = 0; c < componentLanes.Length; c++ )
            {
                // Only the first lane set whose reverse matches laneReverse gets the points.
                if(componentLanes[c].reverse == laneReverse)
                {
                    for(int i = 0; i < excludePoints.Length; i++ )
                    {
                        componentLanes[c].excluded.Add(excludePoints[i]);
                    }
                    break;
                }
            }
        }
	}
}
