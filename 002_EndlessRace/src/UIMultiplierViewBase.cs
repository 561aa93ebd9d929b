/*
 * Base for multiplier labels: on each physics step a subclass refreshes multiplier, and a value
 * above 1 is written to the labels and enables the TranslateToPoint animation; at 1 or below
 * nothing is changed.
 */
using UnityEngine;

public abstract class UIMultiplierViewBase : MonoBehaviour
{

#region FIELDS

	public TranslateToPoint TranslateToPoint;
	
	public UILabel bigMultiplierLabel;	
	public UILabel smallMultiplierLabel;
	
	protected float multiplier;

#endregion

#region METHODS

	void FixedUpdate()
	{	
		UpdateMuliplierValue();
		
		if(multiplier > 1)
		{
			// Default float formatting, e.g. 1.5 gives "1.5" and 2 gives "2".
			string strMultiplier = string.Format("{0}", this.multiplier);
			
			if(bigMultiplierLabel != null)
				bigMultiplierLabel.text = strMultiplier;
				
			smallMultiplierLabel.text = strMultiplier;
		
			TranslateToPoint.enabled = true;
		
			// While the animation rests at its end point, its hide countdown is refilled, so the
			// label stays up as long as the multiplier stays above 1.
			if(this.TranslateToPoint.transState == TranslateToPoint.TranslatingStates.OnEndPoint)
			{
				this.TranslateToPoint.tmpTimeBeforeHide = this.TranslateToPoint.WaitTimeBeforeHide;
			}
		}
	}
	/// <summary>
	/// Must override in inherited class.
	/// UIMultiplierViewBase.cs must update multiplier value with appropriate logic.
	/// </summary>
	protected abstract void UpdateMuliplierValue();

#endregion
}
