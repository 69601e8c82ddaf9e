using UnityEngine;

/// <summary>
/// The battle tutorial: one hint in arrTut a step, only the current step's shown and only while
/// the tutorial runs. Steps 0 and 1 move on at a tap; then 2 an enemy comes into view, 3 the hero
/// is hurt, 4 the hero backs off, 5 a skill is used (their callers move them on).
/// </summary>
public class TutorialGameController : MonoBehaviour {
	public static int index = 0;
	public GameObject[] arrTut;

	void Awake () {
		index = 0;
		ShowTut ();
	}

	void OnEnable () {
		EasyTouch.On_TouchUp += OnTap;
	}

	void OnDisable () {
		EasyTouch.On_TouchUp -= OnTap;
	}

	// A tap ends when the finger lifts.
	void OnTap (Gesture gesture) {
		if (SaveVariable._isTut && index < 2) {
			SwitchTut ();
		}
	}

	// Past the last hint, or once the tutorial is over, no hint shows.
	void ShowTut () {
		for (int i = 0; i < arrTut.Length; i++) {
			arrTut[i].SetActive(SaveVariable._isTut && i == index);
		}
	}

	public void SwitchTut () {
		index ++;
		ShowTut ();
	}
}
