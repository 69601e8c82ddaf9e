using UnityEngine;

public class LoadingMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Shows the loading screen for three seconds before switching to hero selection.
		Invoke ("StartMenu", 3);
	}

	private void StartMenu () {
		Application.LoadLevel("SelectHeroes");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
