// The game's Chartboost ad controller. No ad network is joined here, so no interstitial ever loads and no ad is shown.
using UnityEngine;

public class ChartboostController : MonoBehaviour
{
	private static ChartboostController _instance;

	/// <summary>
	/// The scene's controller, made (and kept across scenes) when there is none.
	/// </summary>
	public static ChartboostController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(ChartboostController)) as ChartboostController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_ChartboostController");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<ChartboostController>();
				}
			}
			return _instance;
		}
	}

	public bool IsInterstitialLoaded
	{
		get { return false; }
	}

	/// <summary>
	/// Shows a loaded interstitial; none is ever loaded, so nothing is shown.
	/// </summary>
	public void ShowFullScreenAD()
	{
		Debug.Log("Chartboost: no interstitial loaded");
	}

	/// <summary>
	/// Opens the "more games" page of the ad network, which is not joined: nothing opens.
	/// </summary>
	public void ShowMoreApps()
	{
		Debug.Log("Chartboost: more apps not available");
	}
}
