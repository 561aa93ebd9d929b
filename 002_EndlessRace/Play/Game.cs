// The host's session: registers the scene builders, loads the boot scene and carries out the typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
	public static class Game
	{
		/// <summary>The folder Data/ (database script, localization, quests) beside the program.</summary>
		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

		/// <summary>Starts the game as Unity would: the boot scene, then frames until the loading scenes are through.</summary>
		public static void Start(string persistentDataPath)
		{
			Host.Reset();
			UnityEngine.Random.seed = 0;
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			Scenes.Register();
			// As in a new process, the loading scenes lead to the garage (a race start leaves LoadingController's static target on "GameScene").
			typeof(LoadingController).GetField("_targetScene", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "GarageScene");
			Application.LoadLevel(Scenes.Boot);
			Settle();
		}

		/// <summary>Runs frames while a loading scene is up (at most a simulated minute).</summary>
		public static void Settle()
		{
			for (int i = 0; i < 3000 && (Host.Loading || Scenes.IsLoadingScene(Application.loadedLevelName)); i++)
				Host.Step();
			Host.Frames(2);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
		}

		public static void Command(string line, TextWriter output)
		{
			string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			try
			{
				switch (w[0])
				{
					case "wait": Host.Run(Float(w[1])); Settle(); break;
					case "frames": Host.Frames(int.Parse(w[1])); break;
					case "scene": output.WriteLine(Application.loadedLevelName); break;
					case "click": Host.Deliver(() => Bindings.Click(w[1])); Host.Frames(1); Settle(); break;
					case "set": Bindings.Set(w[1], string.Join(" ", w.Skip(2))); Host.Frames(1); break;
					case "select": Bindings.Select(w[1], int.Parse(w[2])); Host.Frames(1); break;
					case "show": output.WriteLine(Bindings.Show(string.Join(" ", w.Skip(1)))); break;
					case "label": output.WriteLine(Find(w[1]).GetComponent<UILabel>().text); break;
					case "tap": GameObject tapped = Find(w[1]); Host.Deliver(() => UICamera.Click(tapped)); Host.Frames(1); Settle(); break;
					case "type": Find(w[1]).GetComponent<UIInput>().text = string.Join(" ", w.Skip(2)); UICamera.Submit(Find(w[1])); Host.Frames(1); break;
					case "press":
						GameObject pressed = Find(w[1]);
						UICamera.Press(pressed, true);
						if (w.Length > 3) UICamera.Drag(pressed, new Vector2(Float(w[3]), 0f));
						Host.Run(Float(w[2]));
						UICamera.Press(pressed, false);
						break;
					case "key":
						KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
						Input.SetKey(key, true);
						Host.Run(w.Length > 2 ? Float(w[2]) : Host.frameStep);
						Input.SetKey(key, false);
						Host.Frames(1); Settle();
						break;
					case "tilt": Input.acceleration = new Vector3(Float(w[1]), 0, 0); break;
					default: output.WriteLine("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e)
			{
				output.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}

		static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>The scene object of that name (an active one first), or null.</summary>
		public static GameObject Named(string name)
		{
			return Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Host.Objects.FirstOrDefault(o => o.name == name);
		}

		static GameObject Find(string name)
		{
			GameObject go = Named(name);
			if (go == null) throw new ArgumentException("no object named " + name);
			return go;
		}
	}
}
