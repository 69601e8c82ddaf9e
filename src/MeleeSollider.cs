/*
 * Drives a friendly soldier along the hero path and makes it fight nearby enemies. Each frame,
 * Update advances the path point and picks the nearest living enemy in range as the target. It
 * then either walks on with the run animation or loops the attack animation. The Spine attack
 * event does the actual attack: it fires a bullet, heals an ally or the player, or hits the target
 * directly. The die animation's completion removes the object.
 */
using UnityEngine;
using Spine;

public class MeleeSollider : Sollider {
	public int typeSoldier;
	private bool isAttack;
	public int attackWay; //0 far, 1 near
	private SkeletonAnimation _animationController;
	private float minDisX;
	private GameObject _target;
	/// <summary>
	/// Replaced in Awake by the Path-tagged object's hero path.
	/// </summary>
	public Vector3[] PathsMove;
	[HideInInspector]
	public float increaseDamage = 1f;
	[HideInInspector]
	public float InscreaseDamageBuff = 1f;
	public bool isDie;
	/// <summary>
	/// The index of the path point this soldier is heading to.
	/// </summary>
	private int index;
	public float offset;
	/// <summary>
	/// Stays true from the start of the attack animation until one attack loop completes. While
	/// true it keeps the soldier standing even after targets leave range.
	/// </summary>
	private bool isAttacking;
	public Transform _posAttack;
	public GameObject iconBuff;
	private GameObject bulletInstance;
	/// <summary>
	/// A value of 1 makes a close-attacking soldier heal instead of dealing damage.
	/// </summary>
	public int istreatment;
	public int _knockBackChance;

	void Awake(){
		_animationController = GetComponent<SkeletonAnimation>();
		PathsMove = GameObject.FindGameObjectWithTag ("Path").GetComponent<Paths> ().arrPathsHero;
		_target = null;
	}

	// Use this for initialization
	void Start () {
		// Starts with the first path point to the right of the spawn position. If no point lies to
		// the right, index stays 0.
		for (int i = 0; i < PathsMove.Length; i++) {
			if(transform.position.x < PathsMove[i].x){
				index = i;
				break;
			}
		}
	}
		
	void OnEnable () {
		_animationController.state.Complete += CompleteSkill;
		_animationController.state.Event +=ActiveSkill;
	}
	
	void OnDisable () {
		_animationController.state.Complete -= CompleteSkill;
		_animationController.state.Event -= ActiveSkill;
	}

	// Update is called once per frame
	void Update () {
		if (!GameController.isGameOver) {
			isAttack = false;
			// A point counts as reached within 0.1 units of x. The index never goes past the last
			// point.
			if (index < PathsMove.Length - 1 && Mathf.Abs(transform.position.x - PathsMove [index].x)<0.1f) {
				index += 1;
			}
			// The first living enemy in range becomes the target, and its own distance seeds
			// minDisX. Any later enemy that is closer takes over. For example, starting with no
			// target, in-range enemies at distances 2, 1.5 and 1 in list order leave the target on
			// the one at 1.
			foreach (GameObject _enemy in SpawnController.listEnemyCurrent) {
				if (_enemy != null && !_enemy.GetComponent<MeleeEnemy> ().isDie) {
					if (Mathf.Abs (transform.position.x - _enemy.transform.position.x) < GetRange (typeSoldier)) {
						if (_target == null) {
							_target = _enemy;
							isAttack = true;
							minDisX = 0;
						}
						if (_target != null) {
							if (_target.GetComponent<MeleeEnemy>().isDie) {
								_target = null;
							} else {
								isAttack = true;
							}
						
							if (minDisX == 0) {
								minDisX = Mathf.Abs (_enemy.transform.position.x - transform.position.x);
							} else if (Mathf.Abs (_enemy.transform.position.x - transform.position.x) < minDisX) {
								minDisX = Mathf.Abs (_enemy.transform.position.x - transform.position.x);
								_target = _enemy;
							}
						}
					}
				}
			}
			// Type 4 refreshes every ally's multiplier each frame, so an ally loses the buff as
			// soon as it leaves range.
			if (typeSoldier == 4) {
				IncreaseFriendDamage();
			}

			if(increaseDamage != 1f){
				iconBuff.SetActive(true);
			}else{
				iconBuff.SetActive(false);
			}

			// Dead soldiers and a won game stop moving and changing animation, but the targeting
			// above still runs.
			if (!isDie && !GameController.isWin) {
				if (!isAttack && !isAttacking) {
					transform.position = Vector3.MoveTowards (transform.position, new Vector3 (PathsMove [index].x, PathsMove [index].y + offset, transform.position.z), Time.deltaTime * GetSpeed (typeSoldier));
					transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -10, 33), transform.position.y, transform.position.z);
					if(_animationController.AnimationName != "run"){
						_animationController.state.SetAnimation (0, "run", true);
					}
				} else {
						// Attack is set only when it is not already playing, so the loop does not
						// restart each frame.
						if(_animationController.AnimationName != "attack"){
							_animationController.state.SetAnimation (0, "attack", true);
							isAttacking =true;
						}
				}
			}
		}
	}

	/// <summary>
	/// Only flags the soldier and plays the one-shot die animation. CompleteSkill removes the
	/// object when that animation ends.
	/// </summary>
	public void Die(){
		isDie = true;
		_animationController.state.SetAnimation (0, "die", false);
	}

	void CompleteSkill (Spine.AnimationState state, int trackIndex, int count){  
		if (state.ToString () == "die") {
			Destroy(this.gameObject);
		}
		if (state.ToString () == "attack") {
			isAttacking = false;
		}
	}

	/// <summary>
	/// Returns the first other listed soldier in range whose health is below its maximum. Failing
	/// that, it returns the player if they are alive and in range, whatever their health. Otherwise
	/// it returns null.
	/// </summary>
	public GameObject GetMySoldiers(){
		GameObject _tarGet = null;
		GameObject _PLayer = GameObject.FindGameObjectWithTag ("Player");
		if (SpawnController.listSoldierCurrent.Count > 1) {
			foreach(GameObject _soldier in SpawnController.listSoldierCurrent){
				if(_soldier != null && _soldier != this.gameObject && _tarGet == null){
					if(Mathf.Abs (transform.position.x - _soldier.transform.position.x) < GetRange (typeSoldier) && _soldier.GetComponent<HealthSoldier>()._health < _soldier.GetComponent<HealthSoldier>()._healthMax){
						_tarGet = _soldier;
					}
				}
			}
		}
		if ( _tarGet == null && !PlayerController.isDie) {
			if(Mathf.Abs (transform.position.x - _PLayer.transform.position.x) < GetRange (typeSoldier)){
				_tarGet = _PLayer;
			}
		}
		return _tarGet;
	}

	/// <summary>
	/// Type 4 buffs living allies in range and resets others to 1, itself included; once dead it
	/// resets them all.
	/// </summary>
	void IncreaseFriendDamage(){
		foreach(GameObject soldier in SpawnController.listSoldierCurrent){
			if(soldier != null){ 
				if (Mathf.Abs(transform.position.x - soldier.transform.position.x) < GetRange(typeSoldier) && !soldier.GetComponent<MeleeSollider>().isDie && !isDie){
					soldier.GetComponent<MeleeSollider>().increaseDamage = InscreaseDamageBuff;
				}else{
					soldier.GetComponent<MeleeSollider>().increaseDamage = 1;
				}
			}
		}
	}

	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e){
		if (state.ToString () == "attack" && e.ToString() == "attack") {
			if (_target != null) {
				// Type 2 always attacks at close range. Other soldiers that are not set to near
				// attack shoot a bullet.
				if (attackWay != 1 && typeSoldier != 2) {
						InstanceBullet (typeSoldier);
						AudioController.Play("Friendly_Far");
				} else {
					if (istreatment == 1) {
						if (GetMySoldiers () != null) {
							if (GetMySoldiers ().GetComponent<MeleeSollider>() != null && !GetMySoldiers ().GetComponent<MeleeSollider>().isDie) {
								GetMySoldiers ().GetComponent<HealthSoldier>().HPRecover (GetDamage (typeSoldier));
							}
							if(GetMySoldiers ().GetComponent<PlayerController>() != null && !PlayerController.isDie){
								GetMySoldiers ().GetComponent<PlayerController>().HPRecover (GetDamage (typeSoldier));
							}
						}
					} else {
						bool knockBack = false;
						if (_knockBackChance > 0) {
							// The chance is rolled out of 100, as the hero's knockback is.
							int knockBackRoll = Random.Range (0, 100);
							if (knockBackRoll < _knockBackChance) {
								knockBack = true;
							}
						}
						if(typeSoldier == 0){
							AudioController.Play("Friend1Attack");
						}else if(typeSoldier == 1){
							AudioController.Play("Friend2Attack");
						}else if(typeSoldier == 2){
							AudioController.Play("Friend3Attack");
						}else{
							AudioController.Play("Friendly_Near");
						}
						// Direct damage is the level's attack value times the buff multiplier.
						_target.GetComponent<HealthEnemy> ().DamageEnemy (GetDamage (typeSoldier)*increaseDamage, knockBack);
					}
				
				}
			}
		}
	}

	/// <summary>
	/// Aims at the centre of the target's box collider, turning the bullet so its up axis faces the
	/// target. The force is that rotation applied to (0, 1, 1), times 400. For example, a target
	/// straight to the right gives an angle of -90 and a force direction of (1, 0, 1).
	/// </summary>
	void InstanceBullet(int type){
		if (_target != null) {
			GameObject bulletPrefab;

			Vector3 bulletDirection = _target.GetComponent<BoxCollider2D> ().bounds.center;
			bulletDirection -= new Vector3(transform.position.x, transform.position.y, transform.position.z);
			float rotationAngle = Mathf.Atan2 (bulletDirection.y, bulletDirection.x) * Mathf.Rad2Deg - 90;
			Vector3 bulletForce = Quaternion.AngleAxis(rotationAngle, Vector3.forward) * new Vector3(0, 1, 1); 
			// Only types 3, 6 and 8 load a prefab. Type 6 makes range bullets and type 8 makes
			// spinning ones.
			switch (type) {
			case 3:  //Bullet4
						bulletPrefab =  Resources.Load ("_Bullets/_Soldier/Bullet4") as GameObject;				
						bulletInstance = Instantiate (bulletPrefab,_posAttack.position, Quaternion.AngleAxis(rotationAngle, Vector3.forward)) as GameObject;
						break;
			case 6:		bulletPrefab = Resources.Load ("_Bullets/_Soldier/Bullet7") as GameObject;				
						bulletInstance = Instantiate (bulletPrefab, _posAttack.position, Quaternion.AngleAxis(rotationAngle, Vector3.forward)) as GameObject;
						bulletInstance.GetComponent<BulletSoldier>().isRange = true;
						break;
			case 8:		bulletPrefab =  Resources.Load ("_Bullets/_Soldier/Bullet9") as GameObject;				
						bulletInstance = Instantiate (bulletPrefab, _posAttack.position, Quaternion.AngleAxis(rotationAngle, Vector3.forward)) as GameObject;
						bulletInstance.GetComponent<BulletSoldier>().isRotate = true;
						break;
			default:
						break;
			}
			bulletInstance.GetComponent<Rigidbody2D> ().AddForce (bulletForce * 400);
			// Damage is fixed at launch. typeDamage 1 lets the bullet hit enemies.
			bulletInstance.GetComponent<BulletSoldier> ()._damage = GetDamage (typeSoldier)*increaseDamage;
			bulletInstance.GetComponent<BulletSoldier> ().typeDamage = 1;
			bulletInstance.GetComponent<BulletSoldier>()._knockBackChance = _knockBackChance;
			Destroy (bulletInstance, 0.5f);
		}
	}

}
