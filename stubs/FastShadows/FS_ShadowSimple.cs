// Stand-in for the Fast Shadows asset (FS_ShadowSimple): a blob shadow's atlas cell (uvs) and material, kept for
// FS_ShadowAtlas; draws nothing.
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour
{
	public Rect uvs = new Rect(0f, 0f, 1f, 1f);
	public Material shadowMaterial;

	void Awake()
	{
		if (shadowMaterial == null) shadowMaterial = new Material(Shader.Find("FastShadows/Simple"));
	}
}
