/*
 * Plays a round trip: tweens the object from its Start position to EndPoint over one second with
 * QuadEaseInOut, waits WaitTimeBeforeHide, tweens back over 0.8 seconds, then disables itself. On
 * finishing, the state is set back to StartToEndPoint and animTime to zero, so enabling the
 * component again replays the trip. startPoint is captured only once, in Start.
 */
using UnityEngine;

public class TranslateToPoint : MonoBehaviour
{
	public float Speed = 1.0f;
	public Transform EndPoint;
	public float WaitTimeBeforeHide = 1.0f;
	public Vector3 Direction;
	public float tmpTimeBeforeHide;
    private Vector3 startPoint;
	public TranslatingStates transState;
	
	private float animTime = 0;

	public enum TranslatingStates
	{
		StartToEndPoint,
		OnEndPoint,
		EndToStartPoint
	}

	void Start()
	{
		tmpTimeBeforeHide = WaitTimeBeforeHide;
		startPoint = transform.position;
		transState = TranslatingStates.StartToEndPoint;
	}

    void Update()
    {
		// The three states are tested in sequence without else, so a frame that finishes one state
		// also runs the next state's step.
		if(transState == TranslatingStates.StartToEndPoint)
		{
			transform.position = 
				Tween.Apply(Tween.QuadEaseInOut, animTime, startPoint, (EndPoint.position - startPoint), 1f);

			animTime += Time.deltaTime;
			if(animTime >= 1f)
			{
				animTime = 0f;
				transState = TranslatingStates.OnEndPoint;
			}
		}
		if(transState == TranslatingStates.OnEndPoint)
		{
			tmpTimeBeforeHide -= Time.deltaTime;

			if(tmpTimeBeforeHide <= 0)
			{
				transState = TranslatingStates.EndToStartPoint;
				tmpTimeBeforeHide = WaitTimeBeforeHide;
			}
		}
		if(transState == TranslatingStates.EndToStartPoint)
		{
			transform.position = 
					Tween.Apply(Tween.QuadEaseInOut, animTime, EndPoint.position, 
					            (startPoint - EndPoint.position), 0.8f);
			
			animTime += Time.deltaTime;
			if(animTime >= 0.8f)
			{
				animTime = 0f;
				transState = TranslatingStates.StartToEndPoint;
				this.enabled = false;
			}
		}
    }
}
