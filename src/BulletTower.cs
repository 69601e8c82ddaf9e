/*
 * Tower bullet that damages an Enemy-tagged collider it touches, without knockback, and then
 * removes itself.
 */
using UnityEngine;

public class BulletTower : MonoBehaviour {
	public float _damage;
	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<HealthEnemy>().DamageEnemy(_damage, false);
			Destroy (this.gameObject);
		}
	}
}
