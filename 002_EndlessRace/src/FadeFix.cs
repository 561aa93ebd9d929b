/*
 * Makes a plane opaque white at start, then fades it to transparent, beginning 0.4 seconds later
 * and taking about one second.
 */
using UnityEngine;
using System.Collections;

public class FadeFix : MonoBehaviour {
	
	public MeshRenderer FadePlaneMeshRenderer;
	
	// Use this for initialization
	void Start () {
		FadePlaneMeshRenderer.material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		StartCoroutine("StartFade");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator StartFade() {
		float alpha = 1.0f;
		yield return new WaitForSeconds(0.4f);				
	
		while(alpha > 0){
				// Alpha drops by one unit per second, and the final step can set a slightly
				// negative alpha before the loop ends.
				alpha -= Time.deltaTime ;
				FadePlaneMeshRenderer.material.SetColor("_Color", new Color(1f,1f,1f,alpha));
				yield return null;
			}
	
	}
}
