public class UINearMissMultiplierView : UIMultiplierViewBase
{

#region METHODS

	/// <summary>
	/// Must override in inherited class.
	/// UIMultiplierViewBase.cs must update multiplier value with appropriate logic.
	/// </summary>
	protected override void UpdateMuliplierValue()
	{
		// Shows the near-miss coefficient from Player.cash.
		this.multiplier = Player.cash.nearMissCoefficient;
	}

#endregion
}
