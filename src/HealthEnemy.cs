/*
 * Tracks an enemy's health and applies damage, healing and timed slow effects, keeping a clipped
 * health bar in sync. DamageEnemy lowers health, briefly shows the bar and, on death, removes the
 * object from SpawnController.listEnemyCurrent, updates kill counters, rolls drops, calls Die and
 * may trigger the stage win. ReduceMove and ReduceAttack change movement or animation speed and
 * schedule their own restore through Invoke. Start must run first, because it loads the injury
 * effect and fills health to the maximum.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HealthEnemy : MonoBehaviour {

	public float _health;											//Lượng máu hiện tại của enemy
	public float _healthMax;										//Lượng máu tối da của enemy
	public GameObject coin;											//Prop coin để drop ra
	public GameObject diamon;
	public GameObject prop;											//Prop attack hoặc health để drop
	GameObject Injured;												//Effect Injured khi đánh enemy, kết hợp Sprite effect
	public GameObject _healthOb;									//Gameobject thể hiện số lượng máu của enemy này
	public GameObject _effectRecover;								//Gameobject effect khi hồi máu
	bool isFrezze;													//Trạng thái đóng băng, khi true sẽ không có hiệu ứng giảm tốc độ
	public GameObject _reduceAttack;
	float timescale;												//Đoạn timescale được set lúc đầu, dùng để reset trước khi set lại giá trị
	void Start() {
		Injured = Resources.Load("Effects/Explosion/Injured") as GameObject;
		_health = _healthMax;
		_healthOb.SetActive(false);
	}

	/// <summary>
	/// Does nothing once health is zero or below. Damage is not clamped, so health can end up
	/// negative.
	/// </summary>
	public void DamageEnemy(float damage, bool isKnockBack){
		if (_health > 0) {
			AudioController.Play ("EnemyHurt");
			_health -= damage;
			Instantiate (Injured, new Vector3(gameObject.GetComponent<MeshRenderer>().bounds.center.x, gameObject.GetComponent<MeshRenderer>().bounds.center.y, -1), transform.rotation);
			// Shifts a unit clip rect left by the missing fraction. For example, 30 of 100 health
			// gives x = -0.7, so 30% of the bar stays visible.
			_healthOb.GetComponent<tk2dClippedSprite> ().ClipRect = new Rect (0f - (1 - _health / _healthMax), 0f, 1f, 1f);
			_healthOb.SetActive(true);
			// Cancelling first restarts the one-second hide timer, so the bar stays visible until
			// one second after the latest hit.
			CancelInvoke("InvisibleHealth");
			Invoke("InvisibleHealth",1f);
			if(isKnockBack){
				gameObject.GetComponent<MeleeEnemy>().KnockBack();			//Hàm KnockBack() của enemy, đối tượng được đẩy lùi một đoạn ngắn
				isKnockBack = false;
			}
			if (_health <= 0) {						//Khi enemy hết máu
				AudioController.Play ("EnemyDead");
				// Rebuilds the shared list without this object, so the win check below can count
				// the enemies that are left.
				List<GameObject> remaining = new List<GameObject>();
				foreach (GameObject enemy in SpawnController.listEnemyCurrent) {
					if (enemy != gameObject) {
						remaining.Add (enemy);
					}
				}
				SpawnController.listEnemyCurrent = remaining;
				int type = gameObject.GetComponent<MeleeEnemy>().typeEnemy;
				// Only these typeEnemy values add to the skeleton counter. Every death adds to the
				// daily counter.
				if (type == 2 || type == 3 || type == 4 || type == 11 || type == 13 || type == 23 || type == 24) {
					SaveVariable._TotalSkeletonKilled++;
				}
				SaveVariable._TotalEnemyKilledDaily++;
				DropProp ();
				// Drops any pending hide and hides the bar right away.
				CancelInvoke ("InvisibleHealth");
				InvisibleHealth ();
				gameObject.GetComponent<MeleeEnemy> ().Die ();
				// Runs after this enemy has left the list, so the last kill sees a count of zero.
				if (GameController.checkWin && SpawnController.listEnemyCurrent.Count < 1) {
					GameObject.FindGameObjectWithTag ("UIController").GetComponent<UIController>().WinStage ();
				}
			}
		}
	}

	void InvisibleHealth(){																									// ẩn
		_healthOb.SetActive (false);
	}

	/// <summary>
	/// A positive time schedules CancelReduce. Zero or a negative time sets isFrezze instead, and
	/// nothing here clears it, so any later call is ignored.
	/// </summary>
	public void ReduceMove(float _percent, float time){																		// giảm tốc độ chạy
		if (!isFrezze) {
			if(time > 0){
				CancelInvoke("CancelReduce");
				Invoke("CancelReduce",time);
			}else{
				isFrezze = true;
			}
			gameObject.GetComponent<MeleeEnemy>().percentReduceMove = _percent;
			Instantiate (Injured, new Vector3(gameObject.GetComponent<MeshRenderer>().bounds.center.x, gameObject.GetComponent<MeshRenderer>().bounds.center.y, -1), transform.rotation);
		}
	}

	public void ReduceAttack(float _percent, float time){
		// Saves the base timeScale only when no restore is pending. Stacked calls therefore scale
		// from the original speed: at base 1, two calls at 50 both give 0.5, and the timer
		// restarts.
		bool isReduced = IsInvoking ("CancelScale");
		CancelInvoke ("CancelScale");
		if (!isReduced) {
			timescale = gameObject.GetComponent<SkeletonAnimation>().timeScale;
		}
		Invoke ("CancelScale", time);
		gameObject.GetComponent<SkeletonAnimation>().timeScale = timescale *_percent/100f;
		// Lowers red and green to give the skeleton a blue tint while it is slowed.
		gameObject.GetComponent<SkeletonAnimation>().skeleton.b = 1;
		gameObject.GetComponent<SkeletonAnimation>().skeleton.r = 0.5f;
		gameObject.GetComponent<SkeletonAnimation>().skeleton.g = 0.5f;
	}

	/// <summary>
	/// Puts back the saved timeScale and a white tint.
	/// </summary>
	void CancelScale(){
		gameObject.GetComponent<SkeletonAnimation> ().timeScale = timescale;
		gameObject.GetComponent<SkeletonAnimation>().skeleton.b = 1;
		gameObject.GetComponent<SkeletonAnimation>().skeleton.r = 1;
		gameObject.GetComponent<SkeletonAnimation>().skeleton.g = 1;
	}

	void CancelReduce(){	//	============> giảm tốc độ
		gameObject.GetComponent<MeleeEnemy>().percentReduceMove = 0;
	}

	public void HPRecover(float hp){																				// hồi máu
		AudioController.Play ("HoiMau");
		// Caps the result at _healthMax.
		if (_health + hp < _healthMax) {
			_health += hp;
		} else {
			_health = _healthMax;
		}
		_healthOb.GetComponent<tk2dClippedSprite> ().ClipRect = new Rect (0f - (1 - _health / _healthMax), 0, 1, 1);
		CancelInvoke ("InvisibleHealth");
		_healthOb.SetActive (true);
		Invoke ("InvisibleHealth", 1f);
		// Parents the effect to this enemy so it follows it, and removes it after 0.6 seconds.
		GameObject effect = (GameObject)Instantiate (_effectRecover, new Vector3 (transform.position.x, transform.position.y + 1f, transform.position.z), transform.rotation);
		effect.transform.parent = transform;
		Destroy (effect, 0.6f);
	}

	void DropProp(){																				// =======> Hàm Drop Prop coin, Diamon,prop
		// Each drop rolls on its own, so one death can give several props. The diamond chance is a
		// third of the gold percent: at 30, the roll of 0 to 99 must be under 10, which gives 10%.
		if (UnityEngine.Random.Range (0, 100) < gameObject.GetComponent<MeleeEnemy> ().GetPercentGold (gameObject.GetComponent<MeleeEnemy> ().typeEnemy) / 3f) {
			GameObject diamonGame = ((GameObject)Instantiate (diamon, new Vector3(transform.position.x + UnityEngine.Random.Range(-0.5f, 0.5f), transform.position.y, 0), transform.rotation));
			diamonGame.GetComponent<PropsDrop> ().type = 3;
		}
		if (UnityEngine.Random.Range (0, 100) < gameObject.GetComponent<MeleeEnemy> ().GetPercentGold (gameObject.GetComponent<MeleeEnemy> ().typeEnemy)) {
			GameObject coinGame = ((GameObject)Instantiate (coin, new Vector3(transform.position.x + UnityEngine.Random.Range(-0.5f, 0.5f), transform.position.y, 0), transform.rotation));
			coinGame.GetComponent<PropsDrop> ().type = 2;
		}
		// The attack or health prop uses its own percent from GetPercentProp.
		if (UnityEngine.Random.Range (0, 100) < gameObject.GetComponent<MeleeEnemy> ().GetPercentProp (gameObject.GetComponent<MeleeEnemy> ().typeEnemy)) {
			GameObject propGame = ((GameObject)Instantiate (prop, new Vector3 (transform.position.x + UnityEngine.Random.Range (-0.5f, 0.5f), transform.position.y, 0), transform.rotation));
			propGame.GetComponent<PropsDrop> ().type = 1;
		}
	}

	void Update() {
		
	}

}
