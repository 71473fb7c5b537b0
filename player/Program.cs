// The player: the host's part, which Unity plays in the game. It starts the scene named on the command
// line (default gameStartMenu; "debug" after it ticks the menu's isDebug), then runs typed commands.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.path = "PlayerPrefs.txt";
		Scenes.Register(args.Length > 1 && args[1] == "debug");
		Application.LoadLevel(args.Length > 0 ? args[0] : "gameStartMenu");
		Host.Step();
		for (string line; (line = Console.ReadLine()) != null; ) Commands.Do(line);
	}
}
