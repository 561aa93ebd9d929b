/*
 * Animates rows of a table whose objects are named "0", "1", and so on. Each row other than "0"
 * links to the sibling named one lower and listens to that sibling's TranslateAndDestroy gone
 * event and its onAnimation event. When the sibling above leaves, the row relinks to that
 * sibling's own predecessor and moves into the position the event reports. Before moving, a row
 * raises onAnimation with its old position, so the row below follows into that spot, and the chain
 * continues down the table. Movement runs in Update with a bounce ease over duration seconds.
 */
using UnityEngine;

public class UITableAnimator : MonoBehaviour 
{
	public delegate void OnAnimation(Vector3 initialPosition);
	public event OnAnimation onAnimation;
	
	public Transform previousTransform { get; private set; }
	public TranslateAndDestroy previousTD { get; private set; }
	public UITableAnimator previousAnimator { get; private set; }
	
	public float duration = 1.0f;
	
	float startTime = 0f;
	Vector3 startPosition;
	Vector3 diffPosition;
	
	Transform myTransform;
	
	void Start()
	{
		myTransform = transform;
		
		int curIndex;
		// Objects whose name is not a number, and row "0", get no predecessor and so never start
		// an animation.
		if(int.TryParse(gameObject.name, out curIndex))
		{
			if(curIndex == 0)
				return;			
		}
		else
		{
			return;	
		}
		
		// E.g. row "3" links to sibling "2"; if that sibling is missing, all three links are
		// cleared.
		SetPrevious(myTransform.parent.Find((curIndex-1).ToString()));
	}
	
	void OnDestroy()
	{
		if(previousTD != null)
		{
			previousTD.onGone -= OnGone;
		}
		
		if(previousAnimator != null)
		{
			previousAnimator.onAnimation -= OnAnimate;
		}
	}
	
	void SetPrevious(Transform newPrev)
	{
		if(newPrev == null)
		{
			previousTransform = null;
			previousTD = null;
			previousAnimator = null;
		}
		else
		{
			previousTransform = newPrev;
			previousTD = previousTransform.GetComponent<TranslateAndDestroy>();
			
			if(previousTD != null)
			{
				previousTD.onGone += OnGone;
			}
			
			previousAnimator = previousTransform.GetComponent<UITableAnimator>();

			if(previousAnimator != null)
			{
				previousAnimator.onAnimation += OnAnimate;
			}
		}
	}
	
	void Update()
	{
		// A startTime of zero marks the row as idle; OnAnimate sets it to the current time.
		if(startTime > float.Epsilon)
		{
			float currentTime = Time.time - startTime;
			
			myTransform.position = Tween.Apply(Tween.BounceEaseOut, currentTime, startPosition, diffPosition, duration);
			
			// Once the elapsed time reaches duration, the run ends and startTime returns to idle.
			if(currentTime >= duration)
			{
				startTime = 0f;
			}
		}
	}
	
	void OnGone(Vector3 newPosition)
	{
		if(previousAnimator == null)
		{
			SetPrevious(null);
		}
		else
		{
			// Skips the vanished row: if row 2 goes, row 3 relinks to row 2's predecessor, row 1.
			SetPrevious(previousAnimator.previousTransform);
		}
		
		OnAnimate(newPosition);
	}
		
	void OnAnimate(Vector3 newPosition)
	{
		// The old position is passed on before the new run is set up, so the following row moves
		// to where this one was.
		Vector3 pos = myTransform.position;
		
		if(onAnimation != null)
		{
			onAnimation(pos);
		}
		
		startPosition = pos;
		
		diffPosition = newPosition-pos;
		
		startTime = Time.time;
	}
}
