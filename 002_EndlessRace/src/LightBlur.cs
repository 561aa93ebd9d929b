/*
 * While a player car is active, blits the camera image through the material with a scaling that
 * falls from 1 toward 0.9 as speed rises; otherwise it copies the image unchanged.
 */
using UnityEngine;

public class LightBlur : PostEffectsBase
{
	public Material effectMaterial;		
	public Vector4 mask = Vector4.zero;
	
	public LightBlur()
	{
	}
	
	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture src, RenderTexture dst) {
		if (PlayerCar.IsActive())
		{
			// Speed 80 gives 0.5, squared 0.25, so the scaling is 0.975.
			float pCoeffcient = Mathf.Clamp01((PlayerCar.current.speed - 30) / 100f);
			pCoeffcient *= pCoeffcient;
			effectMaterial.SetFloat ("_Scaling", 1 - 0.1f * pCoeffcient);
			effectMaterial.SetVector ("_Mask", mask);
			Graphics.Blit (src, dst, effectMaterial);
		}
		else
			Graphics.Blit (src, dst);
	}
	
	public override bool CheckResources ()
	{
		return isSupported = true;
	}
		
}
