using UnityEngine;

public class BrightnessEffect : PostEffectsBase
{
	public Material effectMaterial;		
	public float strength = 2f;
	
	public BrightnessEffect()
	{
	}
	
	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture src, RenderTexture dst) {
		// Set every frame, so strength changes apply on the next rendered frame.
		effectMaterial.SetFloat ("_Coefficient", strength);
		Graphics.Blit (src, dst, effectMaterial);
	}
	
	public override bool CheckResources ()
	{
		return isSupported = true;
	}	
}
