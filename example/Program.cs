using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part for the start-up scene (build index 0, ACheckMultiExe).
/// It makes the scene's GameObject, runs frames until the game asks for a level and prints it.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-data");
		Directory.CreateDirectory(data);
		EngineHost.Reset(data);
		new GameObject("ACheckMultiExe").AddComponent<ACheckMultiExe>();

		bool asked = EngineHost.RunUntil(() => !string.IsNullOrEmpty(EngineHost.LastLevelRequested), 10f);
		Console.WriteLine("data folder: " + Application.persistentDataPath);
		if(!asked)
		{
			Console.WriteLine("the game asked for no level (damaged save: it shows the notice)");
			return 1;
		}
		Console.WriteLine("the game asks for level \"" + EngineHost.LastLevelRequested + "\"");
		return 0;
	}
}
