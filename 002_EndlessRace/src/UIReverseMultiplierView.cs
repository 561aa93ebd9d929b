public class UIReverseMultiplierView : UIMultiplierViewBase
{
#region METHODS

	/// <summary>
	/// Must override in inherited class.
	/// UIMultiplierViewBase.cs must update multiplier value with appropriate logic.
	/// </summary>
	protected override void UpdateMuliplierValue()
	{
		// Shows the effective reverse multiplier from Player.cash.
		this.multiplier = Player.cash.effectiveReverseMultiplier;
	}

#endregion
}
