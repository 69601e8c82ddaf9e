// MainMenu, the start: the data and saved progress, the loading screen (3 s, then SelectHeroes).
public static class MainMenuScene
{
	public static void Build()
	{
		B.Add<ReadDataController>(B.Obj("ReadDataController"));
		B.Add<LoadingMenu>(B.Obj("LoadingMenu"));
		B.Add<HomeManager>(B.Obj("HomeManager"));
		B.Sprite("Background", null, "loading_menu");
		B.Add<UnityEngine.Camera>(B.Obj("Main Camera", null, "MainCamera"));
	}
}
