/*
 * Finds a PlayerStatisticsGameModel already in a scene when first asked for one. Otherwise it
 * creates one on a new GameObject kept across scene loads with DontDestroyOnLoad, so the same
 * statistics model is returned on later accesses.
 */
using UnityEngine;

public class PlayerStatisticsGameModel : PlayerStatisticsBaseModel
{
    private static PlayerStatisticsGameModel _instance;

    public static PlayerStatisticsGameModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PlayerStatisticsGameModel)) as PlayerStatisticsGameModel;

                if(_instance == null)
                {
                    var go = new GameObject("_PlayerStatisticsGameModel");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<PlayerStatisticsGameModel>();
                }
            }

            return _instance;
        }
    }
}
