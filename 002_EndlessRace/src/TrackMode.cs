/*
 * Switches a track between a day and a night look, using modes entry 0 for day and 1 for night. It
 * loads lightmaps, light probes and track segment prefabs from the entry's resource paths. These
 * go to the lightmap settings, the LightProbesController and InfiniteTerrain, and the horizon
 * object and fog are then replaced.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets._Common.Scripts;

[System.Serializable]
public class TrackModeDesc
{
    /// <summary>
    /// Resource paths given to CollectionUtils.LoadList for lightmaps, light probes and track
    /// segment prefabs.
    /// </summary>
    public string lmpath;
    public string lppath;
    public string tspath;

    public GameObject horizont;

    public Color fogColor;
    public float fogDensity;
}
    
public class TrackMode : MonoBehaviour 
{   

    public bool night;
    public TrackModeDesc[] modes;

    public Transform horizont;

    void Start()
    {
        // Applies the starting headlight state from night.
        Player.carLights.SwitchHeadlight(night, true);
    }

    public void Switch (bool isNight)
    {
        night = isNight;
        int modeIndex = isNight ? 1 : 0;
        // When modes has no entry for the index, night is still stored but the look stays
        // unchanged.
        if (modeIndex < modes.Length) {
            SwitchToDesc(modes[modeIndex]);
        }
    }

    public void DefaultSwitch ()
    {
        Switch(night);
    }

    void SwitchToDesc (TrackModeDesc desc)
    {
        List<Texture2D> lm = CollectionUtils.LoadList<Texture2D>(desc.lmpath, 0);
        List<LightProbes> lp = CollectionUtils.LoadList<LightProbes>(desc.lppath, 0);
        List<GameObject> tr = CollectionUtils.LoadList<GameObject>(desc.tspath, 0);

        // Each loaded texture becomes the far lightmap of one entry, in load order.
        LightmapData[] list = new LightmapData[lm.Count];
        for (int i = 0; i < lm.Count; i++) {
            list[i] = new LightmapData();
            list[i].lightmapFar = lm [i];
        }

        LightmapSettings.lightmaps = list;

        LightProbesController ctrl = gameObject.GetComponent<LightProbesController>();
        if (ctrl != null) {
            ctrl.UpdateProbes (lp);
        }

        InfiniteTerrain terrain = gameObject.GetComponent<InfiniteTerrain>();
        terrain.trackSegments = CollectionUtils.ToArray(tr);

        if (horizont != null) {
            // The old horizon is destroyed before the new one is parented at the origin.
            foreach (Transform oldChild in horizont) {
                Destroy(oldChild.gameObject);
            }
            Transform child = ((GameObject)Instantiate(desc.horizont)).transform;
            child.parent = horizont;
            child.position = Vector3.zero;
        }

        RenderSettings.fogColor = desc.fogColor;
        RenderSettings.fogDensity = desc.fogDensity;
    }
}
