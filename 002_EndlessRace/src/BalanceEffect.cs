using UnityEngine;

/// <summary>
/// Always reports the effect as supported, without checking the material or shader.
/// </summary>
public class BalanceEffect : PostEffectsBase
{
	public Material effectMaterial;		
	public Vector4 mask = Vector4.zero;
	
	public BalanceEffect()
	{
	}

	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture src, RenderTexture dst) {
		// The mask is pushed every frame, so changes take effect on the next rendered frame.
		effectMaterial.SetVector ("_Mask", mask);
		Graphics.Blit (src, dst, effectMaterial);
	}

	public override bool CheckResources ()
	{
		return isSupported = true;
	}
		
}
