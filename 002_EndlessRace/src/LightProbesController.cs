/*
 * Swaps the scene's light probe set when the infinite terrain changes segment, and moves an anchor
 * that all of the player car's renderers sample probes from. The anchor follows the car's position
 * minus the origin of the segment whose probes are active, so probes are read in that segment's
 * own frame wherever the segment was placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightProbesController : MonoBehaviour
{
    public LightProbes[] probes;

    private Transform anchor;

    private Vector3 curBlock = Vector3.zero;
    /// <summary>
    /// -1 means no segment has been reported yet, and UpdateLightprobes ignores it.
    /// </summary>
    private int lastIndex = -1;

    private void Awake()
    {
        InfiniteTerrain it = gameObject.GetComponent<InfiniteTerrain>();
        if (it == null)
        {
            Debug.Log("Couldn't get infinite terrain for light probes controller");
            enabled = false;
            return;
        }
        it.onSegmentChange += OnSegmentChange;

        anchor = new GameObject().transform;
        anchor.name = "Anchor";
    }

    void Start()
    {
        MeshRenderer[] renderers = PlayerCar.current.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer r in renderers)
        {
            r.lightProbeAnchor = anchor;
        }
    }

    void OnDestroy()
    {
        probes = null;
    }

    void Update()
    {
        anchor.position = PlayerCar.currentTransform.position - curBlock;
    }

    private bool UpdateLightprobes()
    {
        if (lastIndex >= 0 && probes != null && lastIndex < probes.Length)
        {
            LightmapSettings.lightProbes = probes[lastIndex];
            return true;
        }

        return false;
    }

    public void UpdateProbes(List<LightProbes> newProbes)
    {
        probes = new LightProbes[newProbes.Count];
        for (int i = 0; i < newProbes.Count; ++i)
        {
            probes[i] = newProbes[i];
        }

        UpdateLightprobes();
    }

    private void OnSegmentChange(int index, GameObject segment)
    {
        lastIndex = segment.GetComponent<TrackSetup>().index;

        // curBlock only moves when a probe set was applied, so the anchor offset always matches
        // the active probes.
        if(UpdateLightprobes())
            curBlock = segment.transform.position;
    }
}
