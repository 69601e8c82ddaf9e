// A new run of the game for a test: empty saved progress in a file of its own, MainMenu loaded.
using System;
using System.IO;

public static class Fresh
{
	public static string PrefsPath;

	public static void Start()
	{
		PrefsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");
		Play.Start(PrefsPath);
	}
}
