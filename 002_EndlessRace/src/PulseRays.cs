/*
 * Each frame, writes the current time into every assigned material's _Key float.
 */
using UnityEngine;

public class PulseRays : MonoBehaviour
{
	public Material[] rays;
	
	void Update ()
	{
		if (rays != null) {
			for (int i = 0; i < rays.Length; i++) {
				if (rays[i] != null) rays[i].SetFloat("_Key", Time.time);
			}
		}
	}
}
