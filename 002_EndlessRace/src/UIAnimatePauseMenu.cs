/*
 * Fades pause-menu panels back up to the alpha they had at Start, one after another, once the game
 * reports being fully paused. MakePanelsTransparent zeroes them beforehand; OnPauseUpdate raises
 * each alpha by dt times AnimationSpeed and stops animating when the last panel is full.
 */
using UnityEngine;

public class UIAnimatePauseMenu : IPauseSubscriber
{
	public UIPanel[] panels;
	public float AnimationSpeed = 2.5f;
	private int pnlsCount;
	
	public bool IsAnimationOn;
	
	private float[] savedPanelsAlpha;
	
	// Use this for initialization
	void Start () 
	{
		savedPanelsAlpha = new float[panels.Length];
		for(int i=0; i<panels.Length; ++i)
		{
			savedPanelsAlpha[i] = panels[i].alpha;
		}
		if (Player.IsActive())
		{
			Player.manager.onPause += OnPause;
		}
	}

	public void MakePanelsTransparent()
	{
		for(int i=0; i<panels.Length; ++i)
		{
			panels[i].alpha = 0f;
		}
	}
	
	public override void OnPauseUpdate (float dt)
	{
		if(IsAnimationOn)
		{
			for(int i=0; i<panels.Length; ++i)
			{
				UIPanel p = panels[i];
				// A panel waits until the one before it reaches half its saved alpha; with saved
				// alpha 1 and speed 2.5 that is after dt totals 0.2.
				if(i > 0 && panels[i-1].alpha < savedPanelsAlpha[i-1] * 0.5f)
	            {
	                break;
	            }
				
				p.alpha = Mathf.Clamp(p.alpha + dt*AnimationSpeed,0, savedPanelsAlpha[i]);
	           
				if(i==panels.Length-1)
				{
					if(p.alpha >= savedPanelsAlpha[i])
						IsAnimationOn = false;
				}
			}
		}
	}

	void OnPause(GameManager.PauseState state, float k){
		if(state == GameManager.PauseState.Paused && k >= 1f){
			IsAnimationOn = true;
		}
	}	
}
