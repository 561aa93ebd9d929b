using UnityEngine;

public class UIWrongWayView : MonoBehaviour 
{
	public GameObject WrongWayPanel;
	
	// decreased respawn value to make indicator disappear
	public float thresholdShow = 0.3f;
	
	// increased respawn value to make indicator appear
	public float thresholdHide = 0.1f;
	
	// delay in seconds before action
	public float timeout = 3f;
	
	public UILabel TimeTillRespawn;
	
	float changeTime = 0f;
	
	/// <summary>
	/// The first call starts the timer. A delayed change applies only after timeout seconds from
	/// then, and any applied change clears the timer.
	/// </summary>
	void UpdateVisibility(bool visible, bool instant = false)
	{
		if(changeTime < float.Epsilon)
		{
			changeTime = Time.time;
		}
		
		if(instant || (Time.time-changeTime) >= timeout)
		{
			WrongWayPanel.SetActive(visible);
			changeTime = 0f;
			
			if(TimeTillRespawn != null)
			{	
				if(Player.bringBack.CheckRespawnTimer())
				{
					TimeTillRespawn.text = Player.bringBack.TimeTillRespawn().ToString("0.0");
				}
				else
				{
					TimeTillRespawn.text = string.Empty;
				}
			}
		}
	}

	void Update()
	{
		// instant show
		if(Player.bringBack.CheckRespawnTimer())
		{
			// An active respawn timer shows the panel at once, before any other check.
			UpdateVisibility(true, true);
		}
		// show after delay
		else if(Player.lane.goingBack && Player.bringBack.respawnPercentage >= thresholdShow)
		{
			UpdateVisibility(true, false);
		}
		// instant hide
		else if(Player.bringBack.respawnPercentage <= thresholdHide)
		{
			UpdateVisibility(false, true);
		}
	}
}
