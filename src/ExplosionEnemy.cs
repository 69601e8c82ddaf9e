/*
 * Enemy explosion that deals its damage once, on Start. It hits each listed soldier, the
 * Player-tagged object and the Home-tagged object, as long as they are within 1.4 units
 * horizontally.
 */
using UnityEngine;

public class ExplosionEnemy : MonoBehaviour {
	public float _damage;
	public GameObject _Enemy;
	// Use this for initialization
	void Start () {
		// With zero damage the explosion hurts nothing.
		if(_damage !=0){
			foreach(GameObject _Soldier in SpawnController.listSoldierCurrent){
				if(_Soldier != null){
					if(Mathf.Abs(transform.position.x -_Soldier.transform.position.x)<1.4f){
						_Soldier.GetComponent<HealthSoldier>().DamageSoldier(_damage, false);
					}
				}
			}
			if(Mathf.Abs(transform.position.x - GameObject.FindGameObjectWithTag("Player").transform.position.x) <1.4f){
				// The source enemy is passed along with the damage.
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().DamagePlayer(_damage, _Enemy);
			}

			if(Mathf.Abs(transform.position.x - GameObject.FindGameObjectWithTag("Home").transform.position.x) <1.4f){
				GameObject.FindGameObjectWithTag("Home").GetComponent<HomeController>().DamageHome(_damage);
			}
		}
	}
	void Update () {
	
	}
}
