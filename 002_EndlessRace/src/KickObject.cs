/*
 * Knocked-away prop: when enabled, it flies off along the car's velocity and decelerates under
 * gravity until duration has passed, then deactivates; it also pushes the car back.
 */
using UnityEngine;

public class KickObject: MonoBehaviour {

	float timeStart;

	public float duration 			= 3f;

	public float hitForce 			= 30000f;
	public float hitAt 				= 200f;

	Vector3 backA					= Vector3.zero;
	Vector3 v0;

	Transform myTransform;

	void Awake()
	{
		myTransform = transform;	 
	}
	
	void OnEnable() 
    {
        v0 = Quaternion.Euler(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0f) * ( 1.2f * PlayerCar.current.velocity ) + Vector3.up;   
		backA = -1f * PlayerCar.current.velocity / 1f;
        
		timeStart = Time.time;

		// The impulse scales with speed up to hitAt: at speed 100 with hitAt 200 it is 0.5 × 30000
		// = 15000.
		PlayerCar.currentRigidbody.AddForce(hitForce * Mathf.Clamp01(PlayerCar.current.speed / hitAt) * backA.normalized, ForceMode.Impulse);
	}

	void Update()
	{
		if(timeStart > 0f)
		{
			float dT = (Time.time - timeStart);
			myTransform.position += ( v0 + ( backA + Physics.gravity ) * dT ) * Time.deltaTime;
			if(dT >= duration)
			{
				timeStart = 0f;
				this.gameObject.SetActive(false);
			}
		}
	}
}
