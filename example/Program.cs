// The start: does the engine's part for the boot scene ("Initializer"): creates its objects,
// steps frames, and prints what the game did and where its data lives. The game's web services
// stand-in is started on 127.0.0.1 unless GAME_WEB_HOST already points elsewhere.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "PlayerData");
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_WEB_HOST")))
			Environment.SetEnvironmentVariable("GAME_WEB_HOST", WebServices.Start());
		Host.Reset(dataPath);
		Application.LoadLevel("Initializer");
		Host.Step();

		BootScene.Build();
		Host.Run(8f);

		string documents = DQData.GetOldDocumentsPath();
		Console.WriteLine("First run: " + GameInitializer.firstRun);
		Console.WriteLine("Signed in: " + Prime31.PlayGameServices.isSignedIn());
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Data folder: " + documents);
		foreach (string file in Directory.GetFiles(documents))
			Console.WriteLine("  " + Path.GetFileName(file));
		Console.WriteLine("Coins: " + DQData.getUdata()["coins"] + ", diamonds: " + DQData.getUdata()["diamonds"]
			+ ", horses: " + DQData.getHorseList().Count);
	}
}
