// Loading GamePlay: a tip from the data for 4 s, then GamePlay.
public static class LoadingScene
{
	public static void Build()
	{
		var loading = B.Add<LoadingGamPlay>(B.Obj("LoadingGamPlay"));
		loading._tip = B.Tmp("Tip", loading.gameObject);
		B.Add<UnityEngine.Camera>(B.Obj("Main Camera", null, "MainCamera"));
	}
}
