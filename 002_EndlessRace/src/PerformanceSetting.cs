/*
 * Serializable per-GPU graphics profile that PlayerPrefsSerializer saves and loads one public
 * field at a time. Adding or removing a field therefore changes the saved layout, and older saved
 * strings are rejected on load. MigrationVersion records which controller version produced a saved
 * copy.
 */
using UnityEngine;

[System.Serializable]
public class PerformanceSetting
{
    public GPUID GpuId;
    public QualityLevel QualityLvl;
    public bool IsCarShadow;
    public bool IsTrafficShadow = false;
    public bool IsCarStaticCubemap;
    public bool IsSimpleCarShader;
    public bool IsSparks;
    public bool IsCarSmokeFire;
    public bool IsCarSkidmars;
    /// <summary>
    /// Anisotropic filtering textures level
    /// </summary>
    public int RenderTextAnisoLevel;
    public float RenderTextRatio = 1.0f;
    public bool IsHalfSizeTextures;
    public int RenderDepth = 24;
    public RenderTextureFormat RenderTextFormat = RenderTextureFormat.Default;
    public FilterMode RenderTextFilterMode = FilterMode.Bilinear;
    public TextureWrapMode RenderTextWrapMode = TextureWrapMode.Clamp;
    public int RenderTextAntiAliasing = 1;
    public int MigrationVersion;
}
