// MainMenu, the start: the data and saved progress, the loading screen (3 s, then SelectHeroes).
public static class MainMenuScene
{
	public static void Build()
	{
		SceneBuilder.Add<ReadDataController>(SceneBuilder.Obj("ReadDataController"));
		SceneBuilder.Add<LoadingMenu>(SceneBuilder.Obj("LoadingMenu"));
		SceneBuilder.Add<HomeManager>(SceneBuilder.Obj("HomeManager"));
		SceneBuilder.Sprite("Background", null, "loading_menu");
		SceneBuilder.Add<UnityEngine.Camera>(SceneBuilder.Obj("Main Camera", null, "MainCamera"));
	}
}
