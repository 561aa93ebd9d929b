/*
 * Holds a segment's spawn points and names it once from a shared running counter and its index,
 * e.g. counter 7 and index 3 give "[0007] 3".
 */
using UnityEngine;

public class TrackSetup : MonoBehaviour
{

    public static int counter = 0;

    public Transform[] spawnPoints;

	private bool initialized;
    public int index = -1;

    public Transform GetRandomSpawnPoint()
    {
        if (spawnPoints == null) {
            return null;
        }

        int randomIndex = Random.Range(0, spawnPoints.Length);
        return spawnPoints[randomIndex];
    }

	public void Initialize (int myIndex)
	{
		if (initialized) { return; }
		initialized = true;
        index = myIndex;
		name = string.Format("[{0:d4}] {1}", (counter++), index);
	}
}
