/*
 * Refreshes a speed label on this object and its units label every updateFrequency seconds, 0.1 by
 * default, using text from UnitsConverter. The coroutine loop ends once OnDestroy sets stop.
 */
using UnityEngine;
using System.Collections;

public class UISpeedView : MonoBehaviour
{
	public UISpeedButton speedButton;
	public UILabel SpeedUnitsLabel;
	public float updateFrequency = 0.1f;

	private UILabel speedLabel;
	
	private bool stop = false;

	void Start()
	{
		speedLabel = GetComponent<UILabel>();
		StartCoroutine(UpdateSpeedometer());
	}
	void OnDestroy()
	{
		stop = true;
	}
	IEnumerator UpdateSpeedometer()
	{
		while(!stop)
		{
            string units;
            speedLabel.text = UnitsConverter.instance.LocalizeSpeed(PlayerCar.current.speed, out units);
            SpeedUnitsLabel.text = units;
            yield return new WaitForSeconds(updateFrequency);
		}
	}
}
