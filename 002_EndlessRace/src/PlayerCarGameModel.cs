/*
 * Finds a PlayerCarGameModel already in a scene when first asked for one. Otherwise it creates one
 * on a new GameObject kept across scene loads with DontDestroyOnLoad, so later accesses keep
 * returning it.
 */
using UnityEngine;

public class PlayerCarGameModel : PlayerCarBaseModel
{
    private static PlayerCarGameModel _instance;

    public static PlayerCarGameModel Instance
    {
        get
        {
            if (_instance == null)
            {
                // Searching first reuses a model already placed in a scene instead of adding a
                // second one.
                _instance = FindObjectOfType(typeof(PlayerCarGameModel)) as PlayerCarGameModel;

                if (_instance == null)
                {
                    var go = new GameObject("_PlayerCarGameModel");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<PlayerCarGameModel>();
                }
            }

            return _instance;
        }
    }
}
