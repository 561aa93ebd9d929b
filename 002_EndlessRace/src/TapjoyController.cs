// The game's Tapjoy rewarded-video controller. No ad network is joined here, so no revive video ever loads and ReviveReceived is never raised.
using UnityEngine;

public class TapjoyController : MonoBehaviour
{
	public delegate void OnReviveReceived();

	/// <summary>
	/// Raised when a revive video has been watched to the end; with no video ever loaded, never.
	/// </summary>
	public event OnReviveReceived ReviveReceived;

	private static TapjoyController _instance;

	/// <summary>
	/// The scene's controller, made (and kept across scenes) when there is none.
	/// </summary>
	public static TapjoyController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TapjoyController)) as TapjoyController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_TapjoyController");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TapjoyController>();
				}
			}
			return _instance;
		}
	}

	public bool IsReviveVideoLoaded
	{
		get { return false; }
	}

	/// <summary>
	/// Plays a loaded revive video; none is ever loaded, so nothing plays and no revive is given.
	/// </summary>
	public void ShowReviveVideo()
	{
		Debug.Log("Tapjoy: no revive video loaded");
	}
}
