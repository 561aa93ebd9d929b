/*
 * Makes the attached UIWidget pixel-perfect once, on its first Update. It does not run again when
 * the component is re-enabled.
 */
using UnityEngine;

public class MakePixelPerfectOnEnable : MonoBehaviour
{
    private bool isResized;

	void Update()
	{
	    if (!isResized)
	    {
	        var w = GetComponent<UIWidget>();
            w.MakePixelPerfect();
	        isResized = true;
	    }
	}
}
