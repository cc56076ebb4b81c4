// The start: does the engine's part for the boot scene ("Initializer"), steps frames and
// prints where the game went and where its data lives.
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string dataPath = args.Length > 0 ? args[0] : System.IO.Path.Combine(Environment.CurrentDirectory, "PlayerData");
		Host.Reset(dataPath);
		Application.LoadLevel("Initializer");
		Host.Run(1f);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Console.WriteLine("Data folder: " + Application.persistentDataPath);
	}
}
