using UnityEngine;

// Simple blink control.
public class Blinker : MonoBehaviour
{
	// game object to blink
	public GameObject target;
	
	// period of blinkin (like this: ------____------_____....)
	public float distibution = 0.5f;
	
	// blink speed (0 - freezed, 1 - normal, 2 - fast)
	public float timeScale = 1;
	
	private float phase = 0;
	
	void Start()
	{
		// A random start phase keeps several blinkers out of sync. timeScale must be nonzero.
		phase = Random.Range(0, 1/timeScale);
	}

	// Update is called once per frame
	void Update () 
	{
		float i = phase + timeScale * Time.time;
		// This takes the fractional part of i. Each cycle lasts 1/timeScale seconds, and the
		// target shows for the first distibution fraction of it.
		target.gameObject.SetActive(i - (int)i < distibution);	
	}
}
