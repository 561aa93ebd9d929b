using UnityEngine;

public class EveryplayShareButtonController : MonoBehaviour
{
	private void Update ()
	{
		if (gameObject.activeSelf && SystemInfo.systemMemorySize < 512)	// To prevent Garage bug on iOS 6 and earlier.
			gameObject.SetActive(false);
	}
	
	public void OnClick ()
	{
		#if !(UNITY_EDITOR || UNITY_WEBPLAYER)
		if (Everyplay.IsRecordingSupported())
		{
			Everyplay.ShowSharingModal();
		}
		#endif
	}
}
