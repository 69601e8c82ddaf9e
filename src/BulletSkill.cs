/*
 * Skill projectile that acts only when it touches a Road-tagged object. It then plays a sound,
 * spawns two explosion prefabs at its collider centre, damages every listed enemy within 1.5 units
 * of it, and removes itself.
 */
using UnityEngine;

public class BulletSkill : MonoBehaviour {
	public GameObject explosion1;
	public GameObject explosion2;
	public float _damage;
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Road")) {
			AudioController.Play("SkillSaoBang");
			Instantiate(explosion1, GetComponent<BoxCollider2D>().bounds.center, explosion1.transform.rotation);
			Instantiate(explosion2, GetComponent<BoxCollider2D>().bounds.center, explosion2.transform.rotation);
			foreach(GameObject _enemy in SpawnController.listEnemyCurrent){
				// Distance here is measured in 2D from this object's position, not from the
				// collider centre.
				if(_enemy != null && Vector2.Distance(_enemy.transform.position, transform.position)< 1.5f){
					_enemy.GetComponent<HealthEnemy>().DamageEnemy(_damage, false);
				}
			}
			Destroy (this.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
