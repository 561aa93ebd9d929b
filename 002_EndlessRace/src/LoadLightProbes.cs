/*
 * When no light probes are set, loads the named light probe asset from Resources in Awake and
 * assigns it to the scene.
 */
using UnityEngine;

public class LoadLightProbes : MonoBehaviour {
    public string LightProbeFileName = "lp_garage1";
	void Awake ()
	{
        if (LightmapSettings.lightProbes == null)
        {
            LightmapSettings.lightProbes = Resources.Load(LightProbeFileName) as LightProbes;
        }
	}
}
