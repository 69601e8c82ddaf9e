using UnityEngine;

public class LoadingGamPlay : MonoBehaviour {

	/// <summary>
	/// Variable Variable LoadingGamPlay
	/// </summary>
	/// 
	public TMPro.TextMeshPro _tip;

	// Use this for initialization
	void Start () {
		// The four-second delay keeps the tip on screen before the gameplay scene loads.
		Invoke ("StartGamePlay", 4);

		/// Variable Loading
		_tip.text = "Tip : " + ReadDataController.listLoading[UnityEngine.Random.Range(0, ReadDataController.listLoading.Count)].description;
	}

	private void StartGamePlay () {
		Application.LoadLevel("GamePlay");
	}
}
