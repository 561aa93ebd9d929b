using UnityEngine;

[ExecuteInEditMode]
public class PostEffect : PostEffectsBase
{
	public Material mat;
	public float Intensity;
	
	public PostEffect()
	{
		// Default set at construction; a value serialized on the component replaces it.
		Intensity = 0.5f;
	}

	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture src, RenderTexture dst) {
		mat.SetFloat("_Intensity",Intensity);
		Graphics.Blit(src,dst,mat);
	}

	public override bool CheckResources ()
	{
		return isSupported = true;
	}
		
}
