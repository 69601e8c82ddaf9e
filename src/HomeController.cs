/*
 * Tracks the home's health, swaps its sprite by the share of health left and shows a clipped
 * health bar briefly after each hit, calling the player's HomeDie once health reaches zero or
 * below.
 */
using UnityEngine;

public class HomeController : MonoBehaviour {

	/*********** Variable of Home ************/
	public float healthHome;
	public float healthMax;

	public GameObject _healthBar;

	// Use this for initialization
	void Start () {
		/// Set Life
		if (SaveVariable.arrDefenseLevel[1] > 0) {
			// Without a bought level for defense 1, healthMax keeps its Inspector value.
			healthMax = ReadDataController.ds.GetDefenseLevel("Select * From defense_level Where defenseid = '1' and level = " + SaveVariable.arrDefenseLevel[1])[0].life;
		}
		healthHome = healthMax;

		_healthBar.SetActive(false);
	}

	// Function
	public void DamageHome (float _damage) {
		healthHome -= _damage;
		if (healthHome > 0) {
			/// Sprite by Health
			if (healthHome > healthMax * 70/100) {
				// Above 70% of max the first sprite shows, above 40% the second, otherwise the
				// third; for example, 50 of 100 gives diaoxiang_2.
				GetComponent<tk2dSprite>().SetSprite("diaoxiang");
			} else if (healthHome > healthMax * 40/100) {
				GetComponent<tk2dSprite>().SetSprite("diaoxiang_2");
			} else {
				GetComponent<tk2dSprite>().SetSprite("diaoxiang_3");
			}

			// Shifts the clip left by the lost share: 30 of 100 health gives x = -0.7.
			_healthBar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0 - (1 - healthHome / healthMax), 0, 1, 1);
			_healthBar.SetActive(true);
			
			// Restarting the timer keeps the bar up until 1 second after the latest hit.
			CancelInvoke("InvisibleHealth");
			Invoke("InvisibleHealth", 1);
		} else {
			_healthBar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1, 0, 1, 1);

			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().HomeDie();
		}
	}

	public void MaxHealth () {
		healthHome = healthMax;
	}

	private void InvisibleHealth () {
		_healthBar.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
