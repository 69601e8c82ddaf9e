/*
 * A tank that drives along PathsMove at 5 units per second, with x kept within -10 to 33, and
 * stops after the last point. When it touches an enemy, it damages every Enemy-tagged object
 * within 120 units horizontally. It then stops, disables its collider and plays die, and the end
 * of the die animation removes it.
 */
using UnityEngine;
using Spine;

public class TankController : MonoBehaviour {
	public Vector3[] PathsMove;
	private int index;
	public float offset;
	public float damage;
	private bool isMove;

	// Use this for initialization
	void Start () {
		isMove = true;
		GetComponent<SkeletonAnimation> ().state.Complete += CompleteSkill;
	}
	
	// Update is called once per frame
	void Update () {
		// Once the last point is reached, index becomes PathsMove.Length. The check below then
		// stops movement before PathsMove[index] would be read past the end.
		if (index < PathsMove.Length && Mathf.Abs(transform.position.x - PathsMove [index].x) < 0.1f) {
			index += 1;
		}
		if (index == PathsMove.Length) {
			isMove = false;
		}
		if (isMove) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (PathsMove [index].x, PathsMove [index].y + offset, transform.position.z), Time.deltaTime * 5);
			transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -10, 33), transform.position.y, transform.position.z);
		} 
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Enemy")) {
			AudioController.Play("TankBreak");
			GameObject[] _enemyArr = GameObject.FindGameObjectsWithTag("Enemy");
			for(int i = 0; i < _enemyArr.Length; i++){
				if(Mathf.Abs(transform.position.x - _enemyArr[i].transform.position.x) < 120){
					_enemyArr[i].gameObject.GetComponent<HealthEnemy>().DamageEnemy(damage, false);
				}
			}
				
			isMove = false;
			// Disabling the collider means the blast happens only once.
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<SkeletonAnimation>().state.SetAnimation (0, "die", false);
		}
	}
	void CompleteSkill (Spine.AnimationState state, int trackIndex, int count){  
		if (state.ToString () == "die") {
			Destroy(this.gameObject);
		}
	}
}
