/*
 * Boots the game in a Session and checks that it reaches the garage and saves a first-launch flag,
 * and that level loads pass through an empty, time-paused scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootGoesThroughLoadingSceneToTheGarageAndSavesFirstLaunch()
	{
		using (Session s = new Session())
		{
			Assert.Equal("GarageScene", s.Run("scene"));
			s.Run("wait 1");
			Play.Game.Quit();
			Assert.Contains("FirstLaunch", File.ReadAllText(Path.Combine(s.DataPath, "PlayerPrefs.txt")));
		}
	}

	[Fact]
	public void LoadLevelGoesThroughEmptySceneWhichLoadsTheTarget()
	{
		using (Session s = new Session())
		{
			LoadingController.LoadLevel("GarageScene");
			// A single step reaches the intermediate scene, and Settle then completes the target
			// load.
			Host.Step();
			Assert.Equal("EmptyScene", Application.loadedLevelName);
			Assert.Equal(0f, Time.timeScale);
			Play.Game.Settle();
			Assert.Equal("GarageScene", s.Run("scene"));
		}
	}
}
