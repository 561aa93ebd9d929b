/*
 * On start, links this object's shadow atlas to the current car's shadow and transform. When the
 * performance setting turns car shadows off, it hides both the car's shadow and this object
 * instead. Nothing happens if no car exists yet.
 */
using UnityEngine;

public class CarShadowController : MonoBehaviour {
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
	    if (PlayerCar.current != null)
		{
		    var fsShadowAtlas = gameObject.GetComponent<FS_ShadowAtlas>();
            var carMetaInfo = PlayerCar.current.GetComponent<CarMetaInfo>();

		    if (!PerformanceController.Instance.CurrentPerfSetting.IsCarShadow)
		    {
		        carMetaInfo.shadow.gameObject.SetActive(false);
		        gameObject.SetActive(false);
		        return;
		    }

		    if (fsShadowAtlas != null && carMetaInfo != null)
		    {
		        fsShadowAtlas.shadow = carMetaInfo.shadow;
		        fsShadowAtlas.target = PlayerCar.currentTransform;
		    }
		}
	}
}
