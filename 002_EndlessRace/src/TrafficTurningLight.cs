/*
 * Blinks a turning light counted from when it was switched on: while on, it is lit for the balance
 * fraction of each 1/timeout second cycle, e.g. timeout 1 and balance 0.5 give half a second on,
 * half off.
 */
using UnityEngine;

[System.Serializable]

public class TrafficTurningLight
{
    public float timeout = 1.0F;
    public float balance = 0.5F;

    public GameObject light;
    private float onTime;

	public bool on {
		get { 
			return onTime != 0.0F; 
		}
		set { 
            if (value) {
				if (onTime == 0.0F) {
					onTime = Time.time;
				}
            } else {
                onTime = 0.0F;
            }
		}
	}

    public void UpdateState (float curTime)
    {
        if (light != null) {
            float delta = timeout * (curTime - onTime);
            delta -= Mathf.Floor(delta);
            light.SetActive(on && delta < balance);
        }
    }
    
}
