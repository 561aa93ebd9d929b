/*
 * Trigger placed at a road fork: the first time a car enters it, it picks one of nextSegments at
 * random and reports it, with itself, through the static onFork callback, which InfiniteTerrain
 * sets to its OnFork.
 */
using UnityEngine;

public class TerrainFork : MonoBehaviour
{
    public delegate void OnFork(int segment, TerrainFork fork);

    public enum LaneDirection
    {
        Ongoing,
        Reverse,
    }
    
    public int[] nextSegments;
    
    public int skipSegments = 2;
    public bool bindFlag;
    
    public LaneDirection direction = LaneDirection.Ongoing;
    public Collider[] turnOn;

    public static OnFork onFork;
    
    void Awake()
    {
        if( nextSegments.Length == 0)
        {
            Debug.LogWarning("Set next segments for fork");
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Tests the root of the entering object, so a car's child collider still counts.
        if( enabled &&
            col.transform.root.CompareTag("Car") &&
            onFork != null)
        {
            // Collider turner
            if( turnOn != null)
            {
                foreach( var collider in turnOn)
                {
                    // Makes each listed collider solid and disables its TerrainFork, so those
                    // triggers can't report a second branch.
                    collider.isTrigger = false;
                    var script = collider.GetComponent<TerrainFork>();
                    if( script != null)
                    {
                        script.enabled = false;
                    }
                }
            }
            
            // Notify terrain from closest segment
            onFork(nextSegments[Random.Range(0, nextSegments.Length)], this);

            // We should react only once
            enabled = false;
        }
    }
}
