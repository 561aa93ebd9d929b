// The scenes, built in code as Unity would load them from files: one builder per scene name the game loads.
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
			Common.Add<PreloadingController>("PreloadingController");
		}

		/// <summary>LoadingScene and EmptyScene: the LoadingController with its progress slider.</summary>
		static void BuildLoading()
		{
			LoadingController loading = Common.Add<LoadingController>("LoadingController");
			loading.progress = Common.Add<UISlider>("Progress", loading.gameObject);
		}

		/// <summary>A UILabel on a new object under parent.</summary>
		static UILabel Label(string name, GameObject parent)
		{
			return Common.Add<UILabel>(name, parent);
		}
	}
}
