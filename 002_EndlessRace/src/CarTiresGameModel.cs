/*
 * Finds a CarTiresGameModel already in the scene when first asked for one, or creates one on a new
 * GameObject, and then keeps returning it.
 */
using UnityEngine;

public class CarTiresGameModel : CarTiresBaseModel
{
    private static CarTiresGameModel _instance;

    public static CarTiresGameModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CarTiresGameModel)) as CarTiresGameModel;

                if (_instance == null)
                {
                    // This object is not marked DontDestroyOnLoad, so after a scene load destroys
                    // it, the Unity null check fails and the next access searches again or creates
                    // a new one.
                    var go = new GameObject("_CarTiresGameModel");
                    _instance = go.AddComponent<CarTiresGameModel>();
                }
            }

            return _instance;
        }
    }
}
