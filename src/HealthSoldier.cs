/*
 * Tracks a soldier's health, using the health set at Start as the maximum. Both damage and healing
 * redraw a clipped health bar and show it for one second. When health reaches zero, the soldier's
 * slot in SpawnController.arrCnum is marked false and MeleeSollider.Die is called.
 */
using UnityEngine;

public class HealthSoldier : MonoBehaviour {
	public float _health;
	public float _healthMax;
	public GameObject _healthBar;
	public GameObject _effectRecover;

	// Use this for initialization
	void Start () {
		_healthMax = _health;
		_healthBar.SetActive (false);
	}

	public void DamageSoldier(float damage, bool isKnockBack){
		// Hits on a soldier already at zero health are ignored, so the death steps run only once.
		if (_health >0) {
			_health -= damage;
			// The clip rect shifts left by the missing fraction of health. At 30 of 100 health, x
			// is -0.7, so 30% of the bar shows.
			_healthBar.GetComponent<tk2dClippedSprite> ().ClipRect = new Rect (-(1 - _health / _healthMax), 0, 1, 1);
			_healthBar.SetActive (true);
			// Cancelling first restarts the one-second hide timer, so repeated hits keep the bar
			// visible.
			CancelInvoke ("InvisibleHealth");
			this.Invoke ("InvisibleHealth", 1);

			if(isKnockBack){
				isKnockBack = false;
			}

			if (_health <= 0) {
				SpawnController.arrCnum[GetComponent<MeleeSollider>().typeSoldier] = false;
				GetComponent<MeleeSollider>().Die();
				CancelInvoke ("InvisibleHealth");
				InvisibleHealth ();
			}
		}
	}

	public void HPRecover(float hp){
		AudioController.Play ("HoiMau");
		// Healing is capped at the maximum: with 90 of 100 health, healing 30 gives 100.
		if (_health + hp < _healthMax) {
			_health += hp;
		} else {
			_health = _healthMax;
		}
		_healthBar.GetComponent<tk2dClippedSprite> ().ClipRect = new Rect (-(1 - _health / _healthMax), 0, 1, 1);
		_healthBar.SetActive (true);
		CancelInvoke ("InvisibleHealth");
		this.Invoke ("InvisibleHealth", 1);
		// The heal effect is parented to the soldier so it follows them, and it is removed after
		// 0.6 seconds.
		GameObject effect = Instantiate (_effectRecover, new Vector3 (transform.position.x, transform.position.y + 1, transform.position.z), transform.rotation) as GameObject;
		effect.transform.parent = transform;
		Destroy (effect, 0.6f);
	}

	void InvisibleHealth(){
		_healthBar.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
