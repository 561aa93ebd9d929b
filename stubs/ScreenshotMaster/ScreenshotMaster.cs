// Stand-in for the ScreenshotMaster screenshot plugin: Take() returns a blank render texture of the screen's size
// (nothing is drawn here, so no camera renders and the per-camera hooks are never raised).
using System;
using UnityEngine;

public class ScreenshotMaster : MonoBehaviour
{
	/// <summary>Called before and after each camera renders into the screenshot (camera, its index).</summary>
	public event Action<Camera, int> onPreRender;
	public event Action<Camera, int> onPostRender;

	public RenderTexture Take()
	{
		return RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
	}
}
