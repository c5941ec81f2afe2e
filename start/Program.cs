using System;
using UnityEngine;

namespace Start
{
	// Starts the game: builds the scene and plays the typed lines of standard input, one action a line.
	// Options: --save FILE (the save, default mafia-save.txt), --seed N (random numbers, default 1), --log (Debug.Log).
	public static class Program
	{
		public static int Main(string[] args)
		{
			string save = "mafia-save.txt";
			int seed = 1;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else if (args[i] == "--log") Engine.Verbose = true;
			}
			GameScene scene = GameScene.Build(save, seed);
			Console.WriteLine(scene.Show());
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				Console.WriteLine("> " + line.Trim());
				Console.WriteLine(scene.Run(line));
			}
			PlayerPrefs.Save();
			return 0;
		}
	}
}
