using UnityEngine;
using System.Collections;

/// <summary>
/// Swaps in low-resolution textures, but only when the current performance setting asks for
/// half-size textures. Numbered TextureReplacer prefabs are loaded from Resources one at a time.
/// Each one is instantiated, made to replace its textures, destroyed, and its leftover assets are
/// unloaded before the next starts. With IsIgnoreCarTexReplacers set, replacers in the car index
/// range are skipped, except the one for the selected car.
/// </summary>
public class TextureReplacerLoader : MonoBehaviour
{
    public bool IsIgnoreCarTexReplacers = false;
    public int texReplacerFrom = 1;
    public int texReplacerTo = 8;
    public int CarTexReplacerFromIndex = 2;
    public int CarTexReplacerToIndex = 7;
    
    private void Awake()
    {
        if (!PerformanceController.Instance.CurrentPerfSetting.IsHalfSizeTextures)
        {
            return;
        }
        
        int[] ignoreCarTexReplacerIndexes = null;
        if (IsIgnoreCarTexReplacers)
        {
            ignoreCarTexReplacerIndexes = GetIgnoreCarTexReplacersIndexes();
        }
        
        StartCoroutine(LoadTextureReplacers(ignoreCarTexReplacerIndexes));
    }

    private int[] GetIgnoreCarTexReplacersIndexes()
    {
        // A selected car id maps to replacer index id + 1, so id 0 pairs with index 1.
        int selectedCarId = PlayerSettingsModel.Instance.SelectedCarId;
        // Indexes from and to inclusive, minus the selected car's own. Example: defaults 2..7 with
        // selected car 3 skip index 4 and fill the 6 slots back to front with 7, 6, 5, 3, 2,
        // leaving the first slot 0.
        int arrayLength = CarTexReplacerToIndex - CarTexReplacerFromIndex + 1;
        int[] indexes = new int[arrayLength];
        for (int i = CarTexReplacerFromIndex; i <= CarTexReplacerToIndex; i++)
        {
            if (i == (selectedCarId + 1))
            {
                continue;
            }
            
            // arrayLength is a write cursor that moves back one slot per kept index. The unused
            // leading slot keeps 0, which lies outside the default 1..8 replacer range.
            indexes[arrayLength - 1] = i;
            arrayLength--;
        }
        
        return indexes;
    }
    
    private IEnumerator LoadTextureReplacers(int[] ignoreCarTexReplacerIndexes) 
    {
        // The range is inclusive, so the defaults 1..8 give up to eight prefabs, e.g.
        // "TextureReplacer/TextureReplacer_5".
        for (int i = texReplacerFrom; i <= texReplacerTo; i++)
        {
            if (ignoreCarTexReplacerIndexes != null && IsArrayContainsValue(i, ignoreCarTexReplacerIndexes))
            {
                continue;
            }
            
            Object replacerPrefab = Resources.Load("TextureReplacer/TextureReplacer_" + i);
            GameObject replacerInstance = Instantiate(replacerPrefab) as GameObject;
            TexturesReplacer texReplacer = replacerInstance.GetComponent<TexturesReplacer>();
            texReplacer.ReplaceTextures();
            // The instance is only needed for the ReplaceTextures call, because the material
            // changes outlive it.
            Destroy(replacerInstance);
            // Waiting for the unload to finish lets textures nothing references any more be freed
            // before the next replacer loads.
            yield return Resources.UnloadUnusedAssets();
        }
    }
    
    // Array of textures that memory mustn't be Destroyed. (Cars Textures).
    private bool IsArrayContainsValue(int v, int[] array)
    {
        // A linear scan, which is enough for the few indexes in the car range.
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == v)
            {
                return true;
            }
        }
        return false;
    }
}
