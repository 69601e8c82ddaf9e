/*
 * A turret that reads its stats from the defense tables at start, then each frame searches the
 * current enemies for a living target within horizontal range. While a target exists it fires
 * repeatedly at the stored interval, and it stops as soon as none is found or the game is over.
 * Update stores the muzzle point and aim point that Fire reads, so each shot aims at the target
 * found in the most recent frame.
 */
using UnityEngine;

public class TowerDefense : MonoBehaviour {
	
	// Variable
	/// Variable Attack
	public int _type;
	public int _damage;
	public Transform _attack1, _attack2;
	public float _range;
	public float _timeSpeed;
	public GameObject _bullet;
	
	/// Variable private
	private Vector3 pointFire;
	private Vector3 lookPos;
	private bool isFire;
	private bool isFiring;
	
	// Use this for initialization
	void Start () {
		MyDataService ds = ReadDataController.ds;
		string _strAttack = string.Empty;
		// Type 1 reads defense id 2 and any other type reads id 3; at level 0 the tower disables
		// itself and never fires.
		if (_type == 1) {
			if (SaveVariable.arrDefenseLevel[2] > 0) {
				gameObject.SetActive(true);
				
				_strAttack = ds.GetDefenseLevel("Select * From defense_level Where defenseid = '2' and level = " + SaveVariable.arrDefenseLevel[2])[0].attack;
				// Table values are scaled: a distance of 300 gives a range of 3 units, and an
				// attack_speed of 1500 gives a 1.5-second shot interval.
				_range = ds.GetDefenseModel("Select * From defense_model Where id = '2'")[0].distance_distance / 100f;
				_timeSpeed = ds.GetDefenseModel("Select * From defense_model Where id = '2'")[0].attack_speed / 1000f;
				// Damage is the text before the first comma of the attack field, so 25,40 gives
				// 25.
				_damage = int.Parse (_strAttack.Substring(0, _strAttack.IndexOf(",")));
			} else {
				gameObject.SetActive(false);
			}
		} else {
			if (SaveVariable.arrDefenseLevel[3] > 0) {
				gameObject.SetActive(true);
				
				_strAttack = ds.GetDefenseLevel("Select * From defense_level Where defenseid = '3' and level = " + SaveVariable.arrDefenseLevel[3])[0].attack;
				_range = ds.GetDefenseModel("Select * From defense_model Where id = '3'")[0].distance_distance / 100f;
				_timeSpeed = ds.GetDefenseModel("Select * From defense_model Where id = '3'")[0].attack_speed / 1000f;
				_damage = int.Parse (_strAttack.Substring(0, _strAttack.IndexOf(",")));
			} else {
				gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameController.isGameOver) {
			isFire = false;
			// The first matching enemy in list order wins, and the break stops the search there.
			foreach (GameObject enemy in SpawnController.listEnemyCurrent) {
				if (enemy != null && !enemy.GetComponent<MeleeEnemy>().isDie) {
					if (Mathf.Abs(transform.position.x - enemy.transform.position.x) < _range) {
						/// Cross Fire
						if (_type == 1) {
							if (enemy.transform.position.x > transform.position.x) {
								pointFire = _attack1.position;
							} else {
								pointFire = _attack2.position;
							}

							lookPos = enemy.GetComponent<BoxCollider2D>().bounds.center;
							isFire = true;
							break;
						} else {
							if (enemy.transform.position.x > transform.position.x) {
								pointFire = _attack1.position;
								lookPos = enemy.GetComponent<BoxCollider2D>().bounds.center;
								isFire = true;
								break;
							}
						}
					}
				}
				
			}
			
			// isFiring keeps InvokeRepeating from being started again every frame while a target
			// stays in range.
			if (isFire && !isFiring) {
				InvokeRepeating("Fire", 0, _timeSpeed);
				isFiring = true;
			}
			if (!isFire) {
				CancelInvoke("Fire");
				isFiring = false;
			}
		} else {
			CancelInvoke("Fire");
		}
	}
	
	private void Fire () {
		AudioController.Play("TowerAttack");
		
		/// Calculator the vector of walk
		Vector3 direction = lookPos - pointFire;
		
		/// Calculator the angle
		float angleRotate = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
		// The -90 lines the bullet's local up with the direction: aiming along +x gives an angle
		// of -90, which turns (0,1) into (1,0).
		Vector3 walk = Quaternion.AngleAxis(angleRotate, Vector3.forward) * new Vector3(0, 1, 1);
		
		GameObject bullet = (GameObject)Instantiate(_bullet, pointFire, Quaternion.AngleAxis(angleRotate, Vector3.forward));
		
		// Rigidbody2D uses only the x and y of the force, and the bullet is destroyed after 1
		// second whether or not it hits.
		bullet.GetComponent<Rigidbody2D>().AddForce(walk * 800);
		bullet.GetComponent<BulletTower>()._damage = _damage;
		
		Destroy (bullet, 1);
	}
}
