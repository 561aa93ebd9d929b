/*
 * Passes a click received on this object on to another button by sending it OnClick, and logs a
 * warning when no target is assigned.
 */
using UnityEngine;

//Маленькая штука для перетаскивания на любой объект, на onClick которого повесишь другую кнопку 
public class ClickTargetButton : MonoBehaviour {
	
	public GameObject button;
	
	void OnClick () {
		if(button != null)
		{
			// SendMessage calls OnClick on every component of the target, and Unity logs an error
			// if none of them defines it.
			button.SendMessage("OnClick");
		}
		else
		{	
			Debug.LogWarning(" Button is null  ");
			
		}	
	}
}
