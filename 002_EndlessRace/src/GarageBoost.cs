using UnityEngine;

public class GarageBoost : MonoBehaviour
{	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// An unset key reads as 0. The flag flips to 1 only once an interstitial has loaded.
		if (PlayerPrefs.GetFloat("FirstLaunch") ==  0 && ChartboostController.Instance.IsInterstitialLoaded)		
		{
			PlayerPrefs.SetFloat("FirstLaunch",1);			
		}
	}
}
