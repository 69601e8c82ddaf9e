/*
 * Soldier projectile that acts only when typeDamage is 1 and it touches an enemy. It rolls
 * knockback once per hit, then damages either the touched enemy or, in range mode, every nearby
 * listed enemy. After that it shows an optional explosion for 0.7 seconds and removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class BulletSoldier : MonoBehaviour {
	public float _damage;
	public int typeDamage;
	public GameObject explosion;
	public bool isRange; 
	public int _knockBackChance;
	public bool isRotate;

	// Use this for initialization
	void Start () {
		if(isRotate){
			this.transform.DOLocalRotate(new Vector3(0, 0, -360), 0.1f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops (-1, LoopType.Restart);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if (typeDamage == 1 && col.CompareTag ("Enemy")) {
			bool knocked = false;
			if(_knockBackChance >0){
				// The chance is rolled out of 100, as the hero's knockback is.
				int knockBackRoll = Random.Range(0, 100);
				// Rolls run from 0 to 99, so a chance of 25 knocks back on the rolls 0 to 24.
				if(knockBackRoll < _knockBackChance){
					knocked = true;
				}
			}


			// In range mode every enemy within 1 unit horizontally is hit, and all of them share
			// the single roll. Enemies whose MeleeEnemy is dead are skipped.
			if(!isRange){
				col.GetComponent<HealthEnemy>().DamageEnemy(_damage, knocked);
			}else{
				foreach(GameObject _enemy in SpawnController.listEnemyCurrent){
					if(_enemy != null && !_enemy.GetComponent<MeleeEnemy>().isDie && _enemy.GetComponent<HealthEnemy>() != null){
						if(Mathf.Abs(transform.position.x - _enemy.transform.position.x) < 1.0f){
							_enemy.GetComponent<HealthEnemy>().DamageEnemy(_damage, knocked);
						}
					}
				}
			}
			if(explosion != null){
				GameObject _explosion = Instantiate(explosion, new Vector3(col.bounds.center.x, col.transform.position.y + 0.5f, 0), explosion.transform.rotation) as GameObject;
				Destroy(_explosion, 0.7f);
			}
			Destroy (this.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
