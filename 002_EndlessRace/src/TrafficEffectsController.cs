/*
 * On start, if the current performance setting disables traffic shadows, hides the shadow object
 * of every car in this object's pool.
 */
using UnityEngine;

public class TrafficEffectsController : MonoBehaviour {
	void Start () {
		if (!PerformanceController.Instance.CurrentPerfSetting.IsTrafficShadow)
		{
			GameObject[] pool = gameObject.GetComponent<GameObjectPool>().Pool;

			foreach (var gameObj in pool)
			{
				TrafficMetaInfo tmInfo = gameObj.GetComponent<TrafficMetaInfo>();
				tmInfo.shadow.gameObject.SetActive(false);
			}
		}
	}

}
