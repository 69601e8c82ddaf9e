using UnityEngine;

/// <summary>
/// Damages every enemy entering the trigger; each entry counts once.
/// </summary>
public class SkillRange : MonoBehaviour {
	public float _damage;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Enemy")) {
			col.GetComponent<HealthEnemy>().DamageEnemy(_damage, false);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
