// Loading GamePlay: a tip from the data for 4 s, then GamePlay.
public static class LoadingScene
{
	public static void Build()
	{
		var loading = SceneBuilder.Add<LoadingGamPlay>(SceneBuilder.Obj("LoadingGamPlay"));
		loading._tip = SceneBuilder.Tmp("Tip", loading.gameObject);
		SceneBuilder.Add<UnityEngine.Camera>(SceneBuilder.Obj("Main Camera", null, "MainCamera"));
	}
}
