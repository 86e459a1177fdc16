using System;
using UnityEngine;

/// <summary>
/// Starts the game as the Unity player would: builds the scene for the level given, runs a set number of
/// frames and prints the screen. Usage: level [--click label]; the click is the device's touch on a GUI button.
/// </summary>
public static class Program {
	const int iFrames = 280;

	public static void Main (string[] args) {
		Scene.Build (int.Parse (args [0]));
		if (args.Length > 2 && args [1] == "--click") {
			UnityPlayer.Click (args [2]);
		}
		UnityPlayer.Run (iFrames);
		Console.WriteLine (UnityPlayer.Screen ());
	}
}
