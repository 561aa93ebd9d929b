using UnityEngine;

public class UISpeedMultiplierView : UIMultiplierViewBase
{
	#region METHODS
	
	/// <summary>
	/// Must override in inherited class.
	/// UIMultiplierViewBase.cs must update multiplier value with appropriate logic.
	/// </summary>
	protected override void UpdateMuliplierValue()
	{
		// Shows the speed multiplier from Player.cash.
		this.multiplier = Player.cash.GetSpeedMultiplier();
	}
	
	#endregion
}
