// The start (MainMenu: data, saved progress, loading screen) and the loading tip, played through the host.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test clears the host's error list in the constructor and asserts it is still empty in
/// Dispose, so any engine error logged during play fails the test. The first test times the
/// MainMenu hand-off and checks that a restart reloads the saved values; the second checks the
/// loading tip against the loaded tip data.
/// </summary>
public class StartTests : IDisposable
{
	public StartTests() { EngineHost.Errors.Clear(); }
	public void Dispose() { Assert.Empty(EngineHost.Errors); }

	[Fact]
	public void FreshStartLoadsDataShowsLoadingThenSelectHeroesAndARestartFindsTheSave()
	{
		Fresh.Start();
		Assert.Equal("MainMenu", EngineHost.SceneName);
		Assert.Equal(50, ReadDataController.listPlot.Count);
		Assert.Equal(1, SaveVariable._currentLevelMap);
		// Waiting 2.9 s and then 0.2 s more pins the switch to SelectHeroes between 2.9 and 3.1
		// seconds.
		Play.Wait(2.9f);
		Assert.Equal("MainMenu", EngineHost.SceneName);
		Play.Wait(0.2f);
		Assert.Equal("SelectHeroes", EngineHost.SceneName);

		SaveVariable._coin = 4321;
		SaveVariable._currentLevelMap = 7;
		SaveVariable.SaveGame();
		// Resetting after saving means only the restart can bring back 4321 and 7.
		SaveVariable._coin = 0;
		SaveVariable._currentLevelMap = 1;
		Play.Start(Fresh.PrefsPath);
		Assert.Equal(4321, SaveVariable._coin);
		Assert.Equal(7, SaveVariable._currentLevelMap);
	}

	[Fact]
	public void LoadingScreenShowsADataTipThenLoadsGamePlay()
	{
		Fresh.Start();
		for (int id = 1; id <= 3; id++) SaveVariable.arrSkillLevel[id] = 1; // as the hero's grid grants them
		Play.Load("Loading GamePlay");
		Play.Wait(0.1f);
		string tip = Play.Find("Tip").GetComponent<TMPro.TextMeshPro>().text;
		Assert.StartsWith("Tip : ", tip);
		// Substring(6) drops the six-character "Tip : " prefix, so the rest must match one loading
		// description.
		Assert.Contains(tip.Substring(6), ReadDataController.listLoading.Select(l => l.description));
		Assert.Equal("Loading GamePlay", EngineHost.SceneName);
		Play.Wait(4f);
		Assert.Equal("GamePlay", EngineHost.SceneName);
	}
}
