/*
 * Gives a touch-style UI button visual feedback on its parent panel. NGUI's OnPress and OnDrag
 * record the touch and set one-shot flags, and Update uses them on the next frame. Pressing sets
 * the panel to full alpha and can move the sprite under the touch. Releasing starts a quadratic
 * fade toward the dimmer value, and Start runs the same fade with a longer duration.
 */
using UnityEngine;

public class UIButtonPressed : MonoBehaviour
{
	
	public float alphaInitialFadeTime = 2.0f;
	
	public float alphaFadeTime = 1.0f;
	public float alphaMaxVal = 0.95f;
	public float alphaMinVal = 0.85f;
	
	public Vector2 lastPress = new Vector2(0.0f, 0.0f);
	public Vector2 dragPoint = new Vector2(0.0f, 0.0f);
	
    public bool followTouches;

    public bool pressed;

    int touchID;

    Transform sprite;
	Vector3 initPos;
	
	Camera touchCamera;
	
	bool newTouch = false;
	bool newTouchEnded = false;
	
	UIPanel panel;
	
	struct AlphaAnimation
	{
		public bool  state;
		public float startTime;
		public float duration;
		public float startValue;
		public float delta;
		
	};
	AlphaAnimation alphaAnimation = new AlphaAnimation();
	
	/// <summary>
	/// Callbacks only set flags and positions. The panel itself is changed in Update.
	/// </summary>
	void OnPress (bool isPressed)
	{
		pressed = isPressed;
		
		dragPoint = lastPress = UICamera.lastTouchPosition;
		touchCamera = UICamera.currentCamera;

		if(isPressed)
		{
			newTouch = true;
		}
		else
		{
			newTouchEnded = true;
		}
	}
	
	void OnDrag(Vector2 dx)
	{
		dragPoint = UICamera.lastTouchPosition;
	}

    void Start()
    {
        Transform tr = transform;
		
		UISprite spr  = tr.GetComponentInChildren<UISprite>();
		if (spr != null)
        {
            sprite = spr.transform;
        }
		
        // The button must have a parent, and the fade is only enabled when that parent has a
        // UIPanel.
        panel = tr.parent.GetComponent<UIPanel>();
		
		alphaAnimation.startTime = Time.time;
		alphaAnimation.duration = alphaInitialFadeTime;
		alphaAnimation.startValue = alphaMaxVal;
		// With the defaults this works out to 0.85 - 0.95 + 0.01 = -0.09.
		alphaAnimation.delta = alphaMinVal - alphaMaxVal + 0.01f;
		alphaAnimation.state = panel != null;
		
    }

    void Update()
    {
		
		if(pressed)
		{
			
			if(newTouch)
			{
				

				if (followTouches && sprite != null && touchCamera != null)
				{
					// The stored screen point has z of zero when passed to ScreenToWorldPoint.
					sprite.position = touchCamera.ScreenToWorldPoint( (Vector3)lastPress );
				}
				
				//горим!
				if(panel != null)
				{
					panel.alpha = alphaMaxVal;
				}
				
				newTouch = false;
			}
		}
		
		// The fade is restarted only when there is a panel, which is what lets the animation block
		// use panel without a null check.
		if(newTouchEnded)
		{
			
			//если отпустили: гасцим, и потом возвращаемся к обычному состоянию	
			if(panel!= null)
			{
				alphaAnimation.startTime = Time.time;
				alphaAnimation.duration = alphaFadeTime;
				alphaAnimation.startValue = alphaMaxVal;
				alphaAnimation.delta = alphaMinVal - alphaMaxVal + 0.01f;
				alphaAnimation.state = true;		
			}
			
			newTouchEnded = false;			
		}
		
		if(alphaAnimation.state)
		{
			float deltaTime = Time.time - alphaAnimation.startTime;
			// The elapsed time is measured from startTime, so each restart begins again from
			// alphaMaxVal.
			panel.alpha = Tween.Apply(Tween.QuadEaseIn, deltaTime, alphaAnimation.startValue, alphaAnimation.delta, alphaAnimation.duration);
			
			// The animation stops once the elapsed time reaches the duration, after the last value
			// has been applied.
			if(deltaTime >= alphaAnimation.duration)
			{
				alphaAnimation.state = false;				
			}
		}
		
		
		
		
	}
	
}
