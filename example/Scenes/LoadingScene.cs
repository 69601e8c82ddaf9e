// Loading GamePlay: a tip from the data for 4 s, then GamePlay.
public static class LoadingScene
{
	public static void Build()
	{
		var loading = B.Add<LoadingGamPlay>(B.Obj("LoadingGamPlay"));
		loading._tip = B.Add<TMPro.TextMeshPro>(B.Obj("Tip", loading.gameObject));
		B.Obj("Main Camera", null, "MainCamera").AddComponent<UnityEngine.Camera>();
	}
}
