// Renders a car's surroundings into a cubemap from this object's place and gives it to the car's reflective renderers (CarMetaInfo.MeshRenderersForCubemap).
using UnityEngine;

public class RenderCubemapReflection : MonoBehaviour
{
	public int cubemapSize = 128;

	private Camera cam;
	private RenderTexture cubemap;

	/// <summary>
	/// Renders the six faces again and sets the result as "_Cube" on every renderer the car lists
	/// now (wheels and hoods add theirs when fitted).
	/// </summary>
	public void UpdateCubemap()
	{
		if (cam == null)
		{
			GameObject go = new GameObject("CubemapCamera");
			go.transform.parent = transform;
			cam = go.AddComponent<Camera>();
			cam.enabled = false;
		}
		if (cubemap == null)
		{
			cubemap = new RenderTexture(cubemapSize, cubemapSize, 16);
			cubemap.isCubemap = true;
		}
		cam.transform.position = transform.position;
		cam.RenderToCubemap(cubemap);

		CarMetaInfo metaInfo = null;
		for (Transform t = transform; t != null && metaInfo == null; t = t.parent)
		{
			metaInfo = t.GetComponent<CarMetaInfo>();
		}
		if (metaInfo == null || metaInfo.MeshRenderersForCubemap == null)
		{
			return;
		}
		foreach (MeshRenderer r in metaInfo.MeshRenderersForCubemap)
		{
			if (r != null)
			{
				r.material.SetTexture("_Cube", cubemap);
			}
		}
	}

	void OnDestroy()
	{
		if (cubemap != null)
		{
			Destroy(cubemap);
		}
	}
}
