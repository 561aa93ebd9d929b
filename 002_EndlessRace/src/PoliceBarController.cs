/*
 * Sets a slider from player health, stepped to multiples of 1/steps, and each frame Update then
 * overwrites it with TrafficController.ArrestedSlider.
 */
using UnityEngine;

public class PoliceBarController : MonoBehaviour
{
	public bool showAtStart;
	public UIPanel panel;
	public UISlider slider;
	
	public float timeToShow = 3.0f;
	public float timeToFade = 1.0f;
	
	public float limit = 0.3f;
	public float steps = 20.0f;
	
	bool atStart = true;
	public bool keepVisible = true;
	bool underLimit;
	float lastSet;
	
	void Start()
	{
		Player.damage.onHPChange += (hp, maxHP) =>
		{
			UpdateSlider(hp/maxHP);
		};

		UpdateSlider(Player.damage.hp/Player.damage.maxHP);
	}
	
	void UpdateSlider(float x)
	{
		// Example: 0.47 with 20 steps gives floor(9.4)/20 = 0.45.
		slider.sliderValue = Mathf.Floor(x * steps) / steps;
		
		underLimit = x < limit;
		
		if(atStart && !showAtStart)
			 lastSet = -(timeToShow+timeToFade);
		else lastSet = Time.time;
	}


	void Update()
	{
		slider.sliderValue = TrafficController.ArrestedSlider;
	}
}
