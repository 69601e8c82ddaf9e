/*
 * Thrown axe projectile. On Start it is pushed right once, spun if isRotate is set, and set to be
 * removed after 0.3 seconds. When it touches an Enemy-tagged object that has a HealthEnemy, it
 * deals damage without knockback and may also slow that enemy's movement and attack.
 */
using UnityEngine;
using DG.Tweening;

public class AxeZeus : MonoBehaviour {
	public float _damage;
	public bool isRotate;
	public float reduceSpeed;
	public float reduceAttack;
	public float duration;
	// Use this for initialization
	void Start () {
		Destroy (this.gameObject, 0.3f);
		if(isRotate){
			this.transform.DOLocalRotate(new Vector3(0, 0, -360), 0.1f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops (-1, LoopType.Restart);
		}
		this.GetComponent<Rigidbody2D> ().AddForce(new Vector2 (500, 0));
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.CompareTag ("Enemy") && col.gameObject.GetComponent<HealthEnemy>() != null) {
			col.gameObject.GetComponent<HealthEnemy> ().DamageEnemy (_damage, false);
			// Slows apply only when duration is positive, and each one also needs its own amount
			// to be above zero.
			if(duration > 0){
				if (reduceSpeed > 0) {
					col.GetComponent<HealthEnemy>().ReduceMove(reduceSpeed, duration);
				}
				if (reduceAttack > 0) {
					col.GetComponent<HealthEnemy>().ReduceAttack(reduceAttack, duration);
				}
			}
		}
	}

	void Update () {
	}
}
