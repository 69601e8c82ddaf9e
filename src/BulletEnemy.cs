using UnityEngine;

/// <summary>
/// Enemy projectile or area skill. Type 1 damages the soldier, the hero or the statue it touches;
/// a bullet is spent on its first hit, an area skill (isAlly) hits everyone it touches. A
/// road-exploding ball passes everything and bursts on the road.
/// </summary>
public class BulletEnemy : MonoBehaviour {
	public float _damage;
	public int typeDamage;
	public GameObject _enemy;
	public bool isAlly;
	public bool isRoadExplosion;
	public GameObject explosion;			// ExplosionEnemy prefab of the road-exploding ball

	void OnTriggerEnter2D(Collider2D col){
		if (isRoadExplosion) {
			if (col.CompareTag ("Road")) {
				GameObject _explosion = Instantiate (explosion, transform.position, explosion.transform.rotation) as GameObject;
				_explosion.GetComponent<ExplosionEnemy> ()._damage = _damage;
				_explosion.GetComponent<ExplosionEnemy> ()._Enemy = _enemy;
				Destroy (_explosion, 0.7f);
				Destroy (this.gameObject);
			}
		} else if (typeDamage == 1) {
			bool isHit = false;
			if (col.GetComponent<HealthSoldier> () != null) {
				col.GetComponent<HealthSoldier> ().DamageSoldier (_damage, false);
				isHit = true;
			} else if (col.GetComponent<PlayerController> () != null) {
				col.GetComponent<PlayerController> ().DamagePlayer (_damage, _enemy);
				isHit = true;
			} else if (col.GetComponent<HomeController> () != null) {
				col.GetComponent<HomeController> ().DamageHome (_damage);
				isHit = true;
			}
			if (isHit && !isAlly) {
				Destroy (this.gameObject);
			}
		}
	}
}
