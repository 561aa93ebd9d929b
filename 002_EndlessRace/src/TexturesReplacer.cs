/*
 * Swaps material textures for low-resolution ones. TexturesReplacer runs each
 * LowTextureMaterialReplacer in array order. Each one sets every listed texture property on its
 * material, so every renderer sharing that material changes too.
 */
using UnityEngine;

[System.Serializable]
public class LowTextureMaterialReplacer {
    public Material material;
    public Parameters[] parameters;

    public void Replace() {		
        Parameters[] paramArray = parameters;
        foreach (Parameters param in paramArray) {
            // A parameter is skipped when the material is null, the property name is empty, or no
            // texture is assigned.
            if (material != null) {
                if (!string.IsNullOrEmpty(param.paramName) && param.lowResolutionTexture != null)
                    material.SetTexture(param.paramName, param.lowResolutionTexture);
            }
        }
    }
	
    [System.Serializable]
    public class Parameters {
        public Texture lowResolutionTexture;
        /// <summary>
        /// Defaults to the main texture property.
        /// </summary>
        public string paramName = "_MainTex";
    }
}

public class TexturesReplacer : MonoBehaviour {
    public LowTextureMaterialReplacer[] lowTexMatReplacer;

    public void ReplaceTextures() {		
        if(lowTexMatReplacer != null && lowTexMatReplacer.Length > 0){
            for(int i = 0; i < lowTexMatReplacer.Length; i++){
                lowTexMatReplacer[i].Replace();
            }
        }
    }
}
