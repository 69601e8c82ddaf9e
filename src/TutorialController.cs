using UnityEngine;

/// <summary>
/// The menu tutorial: one hint in arrTut a step, only the current step's shown and only while the
/// tutorial runs. indexTut is static, so the step carries over a battle and back.
/// </summary>
public class TutorialController : MonoBehaviour {
	public static int indexTut = 0;
	public GameObject[] arrTut;

	void Awake () {
		ShowTut ();
	}

	// Past the last hint, or once the tutorial is over, no hint shows.
	void ShowTut () {
		for (int i = 0; i < arrTut.Length; i++) {
			arrTut[i].SetActive(SaveVariable._isTut && i == indexTut);
		}
	}

	public void SwitchTut () {
		indexTut ++;
		ShowTut ();
	}

	// Puts the current step's hint on the target.
	public void SwitchTut2 (GameObject target) {
		if (indexTut < arrTut.Length) {
			arrTut[indexTut].transform.position = target.transform.position;
		}
	}
}
