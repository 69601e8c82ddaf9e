// The four scenes, registered under the names the scripts load.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
		EngineHost.RegisterScene("Loading GamePlay", LoadingScene.Build);
		EngineHost.RegisterScene("SelectHeroes", SelectHeroesScene.Build);
		EngineHost.RegisterScene("GamePlay", GamePlayScene.Build);
	}
}
