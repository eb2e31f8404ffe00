// The start: registers the game's four scenes, loads Splash and plays the actions typed on standard
// input, one a line (see README.md), stepping frames of 1/60 s and printing the game's log.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.prefs"));
		// The host plays an Android phone.
		Application.platform = RuntimePlatform.Android;
		Player.start();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			if (!Player.act(line))
				break;
		}
		PlayerPrefs.Save();
	}
}
