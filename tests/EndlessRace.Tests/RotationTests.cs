/*
 * Checks that rotation components turn about one axis at a per-second rate, with objects built in
 * Host.Build and time advanced by Host.Run.
 */
using UnityEngine;
using Xunit;

public class RotationTests
{
	[Fact]
	public void RotateTurnsAboutYAtItsSpeedAndTheInspectorValueOverridesTheDefault()
	{
		Rotate byDefault = null, set = null;
		Host.Build(() =>
		{
			byDefault = new GameObject().AddComponent<Rotate>();
			set = new GameObject().AddComponent<Rotate>();
			set.speed = 90f;
		});
		Host.Run(1f);
		// One second at the unset default yields 1 degree.
		Assert.Equal(1f, byDefault.transform.eulerAngles.y, 2);
		Assert.Equal(90f, set.transform.eulerAngles.y, 2);
		Assert.Equal(0f, set.transform.eulerAngles.x, 2);
	}

	[Fact]
	public void RotorTurnsAboutXAtI()
	{
		WG_Rotor_Rotation rotor = null;
		Host.Build(() => { rotor = new GameObject().AddComponent<WG_Rotor_Rotation>(); rotor.i = 40f; });
		Host.Run(0.5f);
		// An i of 40 over 0.5 seconds gives 20 degrees.
		Assert.Equal(20f, rotor.transform.eulerAngles.x, 2);
		Assert.Equal(0f, rotor.transform.eulerAngles.y, 2);
	}
}
