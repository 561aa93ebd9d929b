/*
 * Cruise controller for the player car. It stays idle until the countdown's go, then on the next
 * physics step switches the car to external control. From then on it steers ctrl.defaultThrottle
 * toward holding targetSpeed km/h, raising the throttle while below and still slowing, and
 * lowering it while above and still speeding up.
 */
using UnityEngine;

public class KeepSpeed : MonoBehaviour
{
	ExternalCarController	ctrl;

	void Start ()
	{
		enabled = false;
		
        if (Player.IsActive() && PlayerCar.IsActive())
		{
			ctrl = PlayerCar.externalController;
			
			if (ctrl != null)
			{
				Player.countdown.onGo += delegate()
				{
					enabled = true;
					switchCtrl = true;
				};
			}
		}
	}
	
	bool switchCtrl;
	public float last;
	public bool wasHigh;
	
	void UpdateDiff(float v, bool high)
	{
		// The step grows with distance from the target: with target 60, zone 20 and max 5, a speed
		// of 50 gives 5 × 0.5 = 2.5 throttle per second, and 80 or beyond gives the full 5.
		curAccelDiff = accelMaxDiff * Mathf.Clamp01 ((high ? +1 : -1) * (v - targetSpeed) / targetZone);
	}
	
	public float targetSpeed 		= 60f;
	public float targetZone 		= 20f;
	
	public float accelMaxDiff		= 5f;
	public float curAccelDiff		= 1f;
	
	public float idealThrottle		= 1f;
	
	void FixedUpdate ()
	{
		if (switchCtrl)
		{
			PlayerCar.current.ActivateControls(false, true);
			
			ctrl.defaultThrottle = idealThrottle;

			switchCtrl = false;
		}
		
		float	v = 3.6f * PlayerCar.current.speed;
		
		if(v < targetSpeed)
		{
			if(wasHigh)
			{
				last = v;
				UpdateDiff(v, false);
			}
			
			if(last > v)
			{
				ctrl.defaultThrottle = idealThrottle = Mathf.Clamp01(idealThrottle + curAccelDiff * Time.deltaTime);
				
				UpdateDiff(v, false);
				
				Debug.LogWarning("mod plus with " + curAccelDiff);
			}
			
			wasHigh = false;
		}
		else if(v > targetSpeed)
		{
			if(!wasHigh)
			{
				last = v;
				UpdateDiff(v, true);
			}
			
			if(last < v)
			{
				ctrl.defaultThrottle = idealThrottle = Mathf.Clamp01(idealThrottle - curAccelDiff * Time.deltaTime);
				
				UpdateDiff(v, true);
				
				Debug.LogWarning("mod minus with " + curAccelDiff);
			}
			
			wasHigh = true;
		}
		
		last = v;
	}
}
