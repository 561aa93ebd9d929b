// The start: does Unity's part for the game. It registers a builder per scene, loads the boot scene and reads
// commands, one a line, from stdin or from the file named as argument (see README "Start").
using System;
using System.IO;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string script = null, data = Environment.GetEnvironmentVariable("ENDLESSRACE_DATA");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else script = args[i];
			}
			if (string.IsNullOrEmpty(data))
				data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".endlessrace");
			Game.Start(data);
			TextReader input = script == null ? Console.In : new StreamReader(script);
			string line;
			while ((line = input.ReadLine()) != null)
				Game.Command(line, Console.Out);
			Game.Quit();
			return 0;
		}
	}
}
