/*
 * Shows the gold and gems earned in the map each time the panel is enabled; Accept resets time
 * scale, which persists across scenes, and loads hero selection.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
	public tk2dTextMesh _gold;
	public tk2dTextMesh _diamon;

	void OnEnable()
	{
		_gold.text = SaveVariable._GoldInMap + "";
		_diamon.text = SaveVariable._GemInMap + "";
	}

	void Accept()
	{
		AudioController.Play("Click");
		Time.timeScale = 1;
		gameObject.SetActive(false);
		Application.LoadLevel("SelectHeroes");
	}
}
