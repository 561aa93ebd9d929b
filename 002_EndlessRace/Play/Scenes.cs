// The scenes, built in code as Unity would load them from files: one builder per scene name the game loads.
using System;
using System.IO;
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The boot scene (the first in the build, holding PreloadingController); the code never names it.</summary>
		public const string Boot = "Preloading";

		public static void Register()
		{
			Host.RegisterScene(Boot, BuildBoot);
			Host.RegisterScene("LoadingScene", BuildLoading);
			Host.RegisterScene("EmptyScene", BuildLoading);
			Host.RegisterScene("GarageScene", BuildGarage);
			Host.RegisterScene("GameScene", BuildGame);
			Host.RegisterScene("EndGameScene", BuildEndGame);
		}

		public static bool IsLoadingScene(string name)
		{
			return name == Boot || name == "LoadingScene" || name == "EmptyScene";
		}

		static void BuildBoot()
		{
			new GameObject("PreloadingController").AddComponent<PreloadingController>();
		}

		/// <summary>LoadingScene and EmptyScene: the LoadingController with its progress slider.</summary>
		static void BuildLoading()
		{
			LoadingController loading = new GameObject("LoadingController").AddComponent<LoadingController>();
			GameObject slider = new GameObject("Progress");
			slider.transform.parent = loading.transform;
			loading.progress = slider.AddComponent<UISlider>();
		}

		/// <summary>A TextAsset of a file in Data/.</summary>
		public static TextAsset Text(string relativePath)
		{
			string path = Path.Combine(Game.DataFolder, relativePath);
			return new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(path) };
		}
	}
}
