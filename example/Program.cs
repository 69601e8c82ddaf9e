// The host example: starts the game at MainMenu and plays a player's commands from standard input,
// one a line: click NAME[#k], touch left|right, release, swipe DX, key NAME, wait S, look, quit.
// The saved progress file is "playerprefs.txt" in the working folder, or the path given by --prefs PATH.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "playerprefs.txt";
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--prefs") prefs = args[i + 1];
		Play.Start(prefs);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "": break;
				case "click": Play.Click(arg); break;
				case "touch": Play.Touch(arg); break;
				case "release": Play.Release(); break;
				case "swipe": Play.Swipe(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "key": Play.Key(arg); break;
				case "wait": Play.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "look": Console.Write(Play.Look()); break;
				case "quit": PlayerPrefs.Save(); return;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		PlayerPrefs.Save();
	}
}
