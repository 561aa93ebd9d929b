// Starts the game as Play does, in a fresh temporary persistentDataPath, and runs Play's commands.
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;

public sealed class Session : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "endlessrace-test-" + Guid.NewGuid().ToString("N"));

	public Session() { Game.Start(DataPath); }

	/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
	public string Run(string commands)
	{
		StringWriter output = new StringWriter();
		foreach (string line in commands.Split('\n')) Game.Command(line, output);
		return output.ToString().Trim();
	}

	/// <summary>Runs the commands and returns what they printed, one entry a line.</summary>
	public string[] Lines(string commands)
	{
		return Run(commands).Split('\n').Select(l => l.Trim()).ToArray();
	}

	/// <summary>The money saved in PlayerPrefs (kept XOR the game's key).</summary>
	public static int Money { get { return PlayerPrefs.GetInt("PlayersMoney") ^ 520771100; } }

	/// <summary>Quits and starts again on the same persistentDataPath.</summary>
	public void Restart() { Game.Quit(); Game.Start(DataPath); }

	public void Dispose()
	{
		Game.Quit();
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
