/*
 * Moves the object along Direction at Speed after an initial delay, then raises onGone with its
 * starting position and destroys itself when Lifetime runs out.
 */
using UnityEngine;

public class TranslateAndDestroy : MonoBehaviour
{
	public float Lifetime = 3f;
	public float Speed = 1f;
	public Vector3 Direction;
	public float WaitTimeBeforeTranslate = 1f;
	public float Duration;

	public delegate void OnGone(Vector3 freePosition);
	public event OnGone onGone;
	private Vector3 initialPosition = Vector3.zero;

	void Start()
	{
		initialPosition = transform.position;
	}
	void Update () 
	{
		WaitTimeBeforeTranslate -= Time.deltaTime;
		if(WaitTimeBeforeTranslate <= 0)
		{
			// Lifetime only counts down once the wait ends, so total life is
			// WaitTimeBeforeTranslate plus Lifetime.
			Lifetime -= Time.deltaTime;
			transform.Translate(Direction * Time.deltaTime * Speed);
		}

		if(Lifetime <=0)
		{
			if (onGone != null)
			    onGone(initialPosition);
			GameObject.Destroy(this.gameObject);
		}
	}
}
