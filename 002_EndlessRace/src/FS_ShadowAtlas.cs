/*
 * Picks a cell of a shadow texture atlas from the target's yaw each frame and writes that cell's
 * UV rectangle and a single-channel tint into the shadow. An 8x8 grid holds 64 cells per color
 * channel, and the four channels give 256 slots in all. Awake must run before the counts are used,
 * and grid sizes changed after Awake are not picked up.
 */
using UnityEngine;

public class FS_ShadowAtlas : MonoBehaviour
{
	int atlasCount;
	int atlasFullCount;
	
	public int atlasXCount = 8;
	public int atlasYCount = 8;
	
	public FS_ShadowSimple shadow;
	public Transform target;
	
	public float maxAlpha = 0.8f;
	
	Color[] componentMask = new Color[4]
	{
		new Color(1.0f, 0.0f, 0.0f, 0.0f),
		new Color(0.0f, 1.0f, 0.0f, 0.0f),
		new Color(0.0f, 0.0f, 1.0f, 0.0f),
		new Color(0.0f, 0.0f, 0.0f, 1.0f),
	};
	
	void Awake()
	{
		atlasCount = atlasXCount * atlasYCount;
		atlasFullCount = 4 * atlasCount;
	}
	void OnDestroy()
	{
		shadow = null;
	}
	/// <summary>
	/// The index must be below 4 times the cell count, or maskIndex runs past the four masks. With
	/// the 8x8 grid, index 100 gives mask 1 (green) and cell 36, which is column 4, row 4, so the
	/// UV origin is (0.5, 0.5).
	/// </summary>
	void AssignShadow(FS_ShadowSimple s, int index)
	{
		int maskIndex = index / atlasCount;
		index %= atlasCount;
		
		s.uvs.x = (float)(index % atlasXCount) / atlasXCount;
		s.uvs.y = (float)(index / atlasXCount) / atlasYCount;
		
		s.uvs.width = 1.0f / atlasXCount;
		s.uvs.height = 1.0f / atlasYCount;
		
		// Only one channel of the color is nonzero, for example (0, 0.8, 0, 0) for mask 1 with the
		// default maxAlpha.
		s.shadowMaterial.color = componentMask[maskIndex] * maxAlpha;
	}
	void Update()
	{
		if(target != null && shadow != null)
		{
			// The yaw is rounded to hundredths of a degree and scaled to 256 slots per turn, so 90
			// degrees maps to 64 and 45 degrees to 32.
			float ang = atlasFullCount * Mathf.Round(100.0f * target.eulerAngles.y) / 36000.0f;
			// The modulo wraps a yaw that rounds up to 360 back to slot 0, which keeps
			// AssignShadow in range.
			int index = Mathf.FloorToInt(ang) % atlasFullCount;
			
			AssignShadow(shadow, index);
		}
	}
}
