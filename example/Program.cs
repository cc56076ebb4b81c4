// The start: does the engine's part for the boot scene ("Initializer"): creates its objects,
// steps frames, and prints what the game did and where its data lives.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "PlayerData");
		Host.Reset(dataPath);
		Application.LoadLevel("Initializer");
		Host.Step();

		new GameObject("GameInitializer").AddComponent<GameInitializer>();
		Host.Run(1f);

		string documents = DQData.GetOldDocumentsPath();
		Console.WriteLine("First run: " + GameInitializer.firstRun);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Data folder: " + documents);
		foreach (string file in Directory.GetFiles(documents))
			Console.WriteLine("  " + Path.GetFileName(file));
		Console.WriteLine("Coins: " + DQData.getUdata()["coins"] + ", diamonds: " + DQData.getUdata()["diamonds"]
			+ ", horses: " + DQData.getHorseList().Count);
	}
}
