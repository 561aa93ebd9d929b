/*
 * Blurs the camera image at quarter resolution: a four-tap downsample, then two cone passes of
 * growing spread that ping-pong between two temporary buffers, then a final blit to the
 * destination, through the extra material when one exists or plainly otherwise. Materials are
 * created lazily from the shaders and held in static fields, so every instance shares one of each,
 * built from whichever instance's shader first asks; OnDisable destroys them and the getters
 * rebuild them on next use. Start switches the component off when image effects or the blur shader
 * are unsupported.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu ("Image Effects/Screenshot Menu Effect")]
public class ScreenshotMenuEffect : MonoBehaviour
{
	public Shader blurShader;
	public Shader extraShader;
	
	private static Material m_Material = null;
	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(blurShader);
				m_Material.hideFlags = HideFlags.DontSave;		
			}
			return m_Material;
		}
	}

	private static Material m_extraMaterial = null;
	protected Material extraMaterial
	{
		get
		{
			// Without an extra shader this stays null, which selects the plain blit in
			// OnRenderImage.
			if (m_extraMaterial == null && extraShader != null)
			{
				m_extraMaterial = new Material(extraShader);
				m_extraMaterial.hideFlags = HideFlags.DontSave;		
			}
			return m_extraMaterial;
		}
	}
	
	public float blurSpread = 0.6f;
	
	protected void OnDisable()
	{
		if (m_Material)
			DestroyImmediate(m_Material);
		if (m_extraMaterial)
			DestroyImmediate(m_extraMaterial);
	}
	
	protected void Start ()
	{
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		
		// Disable if we the shader can't run on the users graphics card
		if (!blurShader ||  !material.shader.isSupported) {
			enabled = false;
			return;
		}
	}
	
	public void FourTapCone  (RenderTexture source,   RenderTexture dest, int iteration)
	{
		// With a spread of 0.6, iteration 0 samples at ±0.5 and iteration 1 at ±1.1.
		float off = 0.5f + iteration*blurSpread;
		Graphics.BlitMultiTap (source, dest, material,
		                       new Vector2(-off, -off),
		                       new Vector2(-off,  off),
		                       new Vector2( off,  off),
		                       new Vector2( off, -off)
		                       );
	}
	
	private void DownSample4x (RenderTexture source, RenderTexture dest)
	{
		float off = 1.0f;
		Graphics.BlitMultiTap (source, dest, material,
		                       new Vector2(-off, -off),
		                       new Vector2(-off,  off),
		                       new Vector2( off,  off),
		                       new Vector2( off, -off)
		                       );
	}
	
	// Called by the camera to apply the image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{	
		// A 1920x1080 source gives 480x270 buffers; integer division drops any remainder.
		int rtW = source.width/4;
		int rtH = source.height/4;
		
		RenderTexture buffer = RenderTexture.GetTemporary(rtW, rtH, 0);
		RenderTexture buffer2 = RenderTexture.GetTemporary(rtW, rtH, 0);
		
		DownSample4x (source, buffer);
		FourTapCone  (buffer, buffer2, 0);
		FourTapCone  (buffer2, buffer, 1);
		Material extraMat = extraMaterial;
		if (extraMat == null)
			Graphics.Blit(buffer, destination);
		else
			Graphics.Blit(buffer, destination, extraMat);
		
		
		// Both temporaries return to the pool after the final blit, since each frame requests new
		// ones.
		RenderTexture.ReleaseTemporary(buffer);
		RenderTexture.ReleaseTemporary(buffer2);
	}
}
