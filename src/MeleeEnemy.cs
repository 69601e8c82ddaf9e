/*
 * Runs one path-walking enemy whose behaviour is driven by its Spine skeleton animation. Each
 * frame, Update moves it along a chain of waypoints, picks a target among soldiers, the player and
 * the Home object, and then chooses to walk, be knocked back, or loop its attack animation. The
 * hit itself is dealt in ActiveSkill, the Spine Event callback. Depending on flags, that hit is a
 * timed skill prefab, a heal for a hurt ally, direct melee damage or a bullet. The Complete
 * callback ends a swing or destroys the enemy after its death animation. An enemy whose
 * InscreaseDamageBuff is not 1 writes its multiplier into nearby MeleeEnemy instances each frame,
 * and Die resets every enemy in the list back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using DG.Tweening;

public class MeleeEnemy : Enemy {

	/// <summary>
	/// Key passed to GetRange, GetSpeed, GetDamage, GetSkillDamage and GetSkillCD; it also selects
	/// the skill case in ActiveSkill and the prefab in InstanceBullet.
	/// </summary>
	public int typeEnemy;
	/// <summary>
	/// Added to each waypoint's y, so the body walks at that height above the path.
	/// </summary>
	public float offset;
	/// <summary>
	/// 1 makes an attack event deal damage directly; any other value fires a bullet, but an armed
	/// skill or istreatment == 1 takes precedence.
	/// </summary>
	public int attackWay;
	bool isAttack = false;
	bool isKnock = false;
	GameObject _target = null;
	private float minDisX;
	public bool isDie = false;

	private SkeletonAnimation _animationController;

	/// <summary>
	/// Percent slowdown: with 25 the speed becomes GetSpeed * 0.75.
	/// </summary>
	public float percentReduceMove;

	/// <summary>
	/// Waypoints walked in order; index is the one currently headed for.
	/// </summary>
	public Vector3[] PathsMove;
	public Transform posAttack;
	int index;
	/// <summary>
	/// 1 turns the attack event into a heal for a damaged ally in range.
	/// </summary>
	public int istreatment;

	GameObject bulletInstance;
	/// <summary>
	/// Set when the attack loop starts and cleared when an attack animation completes, so the enemy
	/// does not walk in the middle of a swing.
	/// </summary>
	bool isAttacking;
	/// <summary>
	/// Multiplier on this enemy's damage, written by buffing enemies; 1 means unbuffed.
	/// </summary>
	[HideInInspector]public float increaseDamage = 1;
	/// <summary>
	/// Multiplier this enemy hands to allies in range; 1 means it is not a buffer.
	/// </summary>
	[HideInInspector]public float InscreaseDamageBuff = 1;

	public GameObject iconBuff;
	private GameObject Home;
	/// <summary>
	/// Origin for range checks and spawned projectiles: posAttack when assigned, else the enemy's
	/// own position.
	/// </summary>
	private Vector3 posCheck;

	private bool isSkill = false;
	/// <summary>
	/// The skill is armed only after the first cooldown runs out; a cooldown of 0 or less leaves it
	/// unarmed from the start.
	/// </summary>
	void Start () 
	{
		_target = null;
		iconBuff.SetActive(false);
		Home = GameObject.FindGameObjectWithTag ("Home");
		index = 0;
		if (GetSkillCD (typeEnemy) > 0) {
			Invoke ("ChangeSkill", GetSkillCD (typeEnemy));
		}

	}
	void ChangeSkill(){
		isSkill = true;
	}
	/// <summary>
	/// In the tutorial, this enemy coming on screen at step 2 moves the tutorial on.
	/// </summary>
	void OnBecameVisible()
	{

		if (SaveVariable._isTut) {
			if (TutorialGameController.index == 2) {
				GameObject.FindGameObjectWithTag ("TutorialController").GetComponent<TutorialGameController>().SwitchTut();
			} 
		}

	}
	/// <summary>
	/// OnDisable removes these same handlers, so re-enabling the object does not add them twice.
	/// </summary>
	void OnEnable()
	{
		_animationController = GetComponent<SkeletonAnimation> ();
		_animationController.calculateNormals = true;
		this._animationController.state.Complete+= CompleteSkill;
		this._animationController.state.Event += ActiveSkill;

	}
	void OnDisable()
	{
		this._animationController.state.Complete -= CompleteSkill;
		this._animationController.state.Event -= ActiveSkill;
	}

	void Update () 
	{   
		if (!PlayerController.isDie) {
			// Rebuilt from this frame's range checks below.
			isAttack = false;
			if (posAttack == null) {
				posCheck = transform.position;
			} else {
				posCheck = posAttack.position;
			}
			// A waypoint counts as reached within 0.1 on x; index stops at the last waypoint.
			if (index < PathsMove.Length - 1 && Mathf.Abs (transform.position.x - PathsMove [index].x) < 0.1f) {
				index++;
			}


			// While knocked back, reaching the previous waypoint steps index back, so the push
			// follows the path in reverse.
			if (isKnock && index > 0) {
				if (Mathf.Abs (transform.position.x - PathsMove [index - 1].x) < 0.1f) {
					index--;
				}
			}
			// The first soldier in range becomes the target when there is none. After that, a
			// recorded minDisX of 0 is only filled in, and the target moves only to a soldier
			// strictly closer than the recorded distance.
			foreach (GameObject soldier in SpawnController.listSoldierCurrent) {
				if (soldier != null) {
					if (Mathf.Abs (posCheck.x - soldier.transform.position.x) < GetRange (typeEnemy, isSkill)) {
						isAttack = true;
						if (_target != null) {
							if (_target != GameObject.FindGameObjectWithTag ("Player") && _target != Home) {
								// Only a soldier target carries MeleeSollider; the player and Home
								// are left out.
								if (_target.GetComponent<MeleeSollider> ().isDie) {
									_target = null;
								}
							}
							if (minDisX == 0) {
								minDisX = Mathf.Abs (soldier.transform.position.x - posCheck.x);
							} else {
								if (Mathf.Abs (soldier.transform.position.x - posCheck.x) < minDisX) {
									minDisX = Mathf.Abs (soldier.transform.position.x - posCheck.x);
									_target = soldier;
								}

							}
						}
						if (_target == null) {
							_target = soldier;
						}
					}
				}
			}

			// A dead buffer buffs no one: Die has cleared the bonus.
			if (InscreaseDamageBuff != 1 && !isDie) {
				IncreaseFriendDamage ();
			}

			// Shows the icon while this enemy is receiving another enemy's buff.
			if (increaseDamage != 1 && !isDie) {
				iconBuff.SetActive (true);
			} else {
				iconBuff.SetActive (false);
			}
			// The player counts only while the enemy is to its right. It becomes the target only
			// if no soldier was taken, but it always stops the walk.
			if (posCheck.x - GameObject.FindGameObjectWithTag ("Player").transform.position.x < GetRange (typeEnemy, isSkill)) {
				if (transform.position.x > GameObject.FindGameObjectWithTag ("Player").transform.position.x) {
					if (_target == null) {
						if (minDisX == 0) {
							minDisX = Mathf.Abs (GameObject.FindGameObjectWithTag ("Player").transform.position.x - posCheck.x);

						} else {
							if (Mathf.Abs (GameObject.FindGameObjectWithTag ("Player").transform.position.x - posCheck.x) < minDisX) {
								minDisX = Mathf.Abs (GameObject.FindGameObjectWithTag ("Player").transform.position.x - posCheck.x);
							}

						}
						_target = GameObject.FindGameObjectWithTag ("Player");
						isAttack = true;
					} else {
						isAttack = true;
					}
				}
			}
			// Home is handled like the player: in range and to the left of posCheck.
			if (posCheck.x - Home.transform.position.x < GetRange (typeEnemy, isSkill)) {
				if (posCheck.x > Home.transform.position.x) {
					if (_target == null) {
						if (minDisX == 0) {
							minDisX = Mathf.Abs (Home.transform.position.x - posCheck.x);

						} else {
							if (Mathf.Abs (Home.transform.position.x - posCheck.x) < minDisX) {
								minDisX = Mathf.Abs (Home.transform.position.x - posCheck.x);
							}

						}
						_target = Home;
						isAttack = true;
					} else {
						isAttack = true;
					}
				}
			}
			// Walk speed is GetSpeed * (1 - percentReduceMove / 100): speed 2 with 50 gives 1 unit
			// per second.
			if (!isAttack && !isKnock && !isDie && !isAttacking) {

				transform.position = Vector3.MoveTowards (transform.position, new Vector3 (PathsMove [index].x, PathsMove [index].y + offset, transform.position.z),
					Time.deltaTime * (GetSpeed (typeEnemy) * (1 - percentReduceMove / 100)));
				if (_animationController.AnimationName != "run") {
					_animationController.state.SetAnimation (0, "run", true);
				}
			} else if (isKnock && !isDie) {
				if (index > 0) {
					transform.position = Vector3.MoveTowards (transform.position, new Vector3 (PathsMove [index - 1].x, PathsMove [index - 1].y + offset, transform.position.z),
						Time.deltaTime * (GetSpeed (typeEnemy) * (1 - percentReduceMove / 100)) * 4);

				} else {
					transform.Translate (Vector3.right * Time.deltaTime* GetSpeed (typeEnemy)*4);
				}
			} else {
				// The looping attack animation is started once; its "attack" events deal the hits
				// through ActiveSkill.
				if (!isDie) {
					if (_animationController.AnimationName != "attack") {
						_animationController.state.SetAnimation (0, "attack", true);
						isAttacking = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// isDie halts movement and hits, and removes any buff this enemy was giving; CompleteSkill
	/// destroys the object when "die" finishes.
	/// </summary>
	public void Die()
	{
		isDie = true;
		if (InscreaseDamageBuff != 1) {
			DeCreaseFriendDamage ();
		}
		_animationController.state.SetAnimation (0, "die", false);
	}
	public void KnockBack()
	{

		StartCoroutine ("MyKnockBack");

	}

	/// <summary>
	/// Knockback lasts 0.1 seconds, after which Update resumes its normal choice.
	/// </summary>
	IEnumerator MyKnockBack()
	{

		isKnock = true;
		yield return new WaitForSeconds (0.1f);
		isAttack = false;
		isKnock = false;

	}

	/// <summary>
	/// Compares the state's string form with the animation names used in this class.
	/// </summary>
	void CompleteSkill (Spine.AnimationState state, int trackIndex, int count)
	{
		if (state.ToString () == "die") {
			Destroy (gameObject);

		}
		if (state.ToString () == "attack") {
			isAttacking = false;
		}
	}

	/// <summary>
	/// Runs every frame for a buffer. Each MeleeEnemy in the list, including this one, gets the
	/// buff inside range and 1 outside it, so leaving the range clears the bonus.
	/// </summary>
	void IncreaseFriendDamage()
	{
		foreach (GameObject enemy in SpawnController.listEnemyCurrent) {
			if (enemy != null) {
				if (Mathf.Abs (posCheck.x - enemy.transform.position.x) < GetRange (typeEnemy, isSkill) && !enemy.GetComponent<MeleeEnemy>().isDie) {
					enemy.GetComponent<MeleeEnemy> ().increaseDamage = InscreaseDamageBuff;
				}else{
					enemy.GetComponent<MeleeEnemy>().increaseDamage = 1;
				}
			}
		}

	}
	public void DeCreaseFriendDamage()
	{
		foreach (GameObject enemy in SpawnController.listEnemyCurrent) {
			if (enemy != null ) {
				enemy.GetComponent<MeleeEnemy> ().increaseDamage = 1;
			}
		}
	}
	/// <summary>
	/// Hits only on an "attack" event during the attack animation. The order of checks is armed
	/// skill, then heal, then melee, then bullet.
	/// </summary>
	void ActiveSkill (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (!isDie && _target != null) {
			if (state.ToString () == "attack" && e.ToString () == "attack") {
				if (isSkill) {
					switch (typeEnemy) {
					// Spawns the skill prefab one unit above the enemy at posCheck.x, lets it last
					// 2.5 seconds and starts the next cooldown.
					case 35:
						GameObject earthQuake = Resources.Load ("Skill/Enemy/SkillEnemy36") as GameObject;
						GameObject earthQuakeIntance = Instantiate (earthQuake, new Vector3(posCheck.x,(transform.position.y + 1),transform.position.z), transform.rotation) as GameObject;
						earthQuakeIntance.GetComponent<BulletEnemy>().typeDamage = 1;
						earthQuakeIntance.GetComponent<BulletEnemy>()._damage = GetSkillDamage(typeEnemy);
						earthQuakeIntance.GetComponent<BulletEnemy> ().isAlly = true;
						earthQuakeIntance.GetComponent<BulletEnemy> ()._enemy = gameObject;
						Destroy (earthQuakeIntance, 2.5f);
						Invoke ("ChangeSkill", GetSkillCD (typeEnemy));
						break;
					// The fence is pushed left with force 300, lasts 1 second and restarts the
					// cooldown.
					case 39:
						GameObject fence = Resources.Load ("Skill/Enemy/SkillEnemy40") as GameObject;
						GameObject fenceIntance = Instantiate (fence, new Vector3(posCheck.x,(transform.position.y + 1),transform.position.z), transform.rotation) as GameObject;
						fenceIntance.GetComponent<BulletEnemy>().typeDamage = 1;
						fenceIntance.GetComponent<BulletEnemy>()._damage = GetSkillDamage(typeEnemy);
						fenceIntance.GetComponent<BulletEnemy>().isAlly = true;
						fenceIntance.GetComponent<Rigidbody2D>().AddForce(Vector2.left * 300f);
						fenceIntance.GetComponent<BulletEnemy> ()._enemy = gameObject;
						Destroy (fenceIntance, 1f);
						Invoke ("ChangeSkill", GetSkillCD (typeEnemy));
						break;
					}
					// Cleared for any type. A type with no case here spawns nothing and sets no
					// new timer.
					isSkill = false;
				} else if (istreatment == 1) {
					// The heal amount is this enemy's normal damage value.
					if (GetMyEnemy () != null && GetMyEnemy().GetComponent<MeleeEnemy>() != null && !GetMyEnemy ().GetComponent<MeleeEnemy> ().isDie) {
						GetMyEnemy().GetComponent<HealthEnemy> ().HPRecover (GetDamage (typeEnemy));
					}
				} else if (attackWay == 1) {
					// Damages whichever of the soldier, player or Home components the target has,
					// scaled by increaseDamage.
					AudioController.Play ("EnemyAttackNear");
					if (_target.GetComponent<HealthSoldier> () != null) {
						_target.GetComponent<HealthSoldier>().DamageSoldier (GetDamage(typeEnemy)*increaseDamage,false);
					}

					if (_target.GetComponent<PlayerController> () != null) {
						_target.GetComponent<PlayerController>().DamagePlayer(GetDamage(typeEnemy)*increaseDamage,gameObject);
					}
					if (_target.GetComponent<HomeController> () != null) {
						_target.GetComponent<HomeController>().DamageHome(GetDamage(typeEnemy)*increaseDamage);
					}

				} else {
					AudioController.Play ("EnemyAttackFar");
					InstanceBullet (typeEnemy);
				}

			}
		}
	}

	/// <summary>
	/// Returns the first other enemy in range below its maximum health, or null when this is the
	/// only enemy in the list.
	/// </summary>
	GameObject GetMyEnemy()
	{
		GameObject enemyNearHeal = null;
		if (SpawnController.listEnemyCurrent.Count > 1) {
			foreach (GameObject enemy in SpawnController.listEnemyCurrent) {
				if ( enemy != null && enemy != gameObject && enemyNearHeal == null) {
					if (Mathf.Abs (posCheck.x - enemy.transform.position.x) < GetRange (typeEnemy, isSkill) && enemy.GetComponent<HealthEnemy>()._health < enemy.GetComponent<HealthEnemy>()._healthMax ) {
						enemyNearHeal = enemy;
					}
				}
			}

		}
		return enemyNearHeal;
	}
	/// <summary>
	/// Atan2 gives the angle from +x, and subtracting 90 rotates local up onto the target. For a
	/// target straight left, (-1, 0) gives 180, so the angle is 90, which turns (0, 1) into (-1,
	/// 0).
	/// </summary>
	void InstanceBullet(int type)
	{
		if (_target != null) {
			Vector3 vectorToTarget;
			// Type 34 aims half a unit right of the target's pivot; the other types aim at the
			// collider centre.
			if (type == 34) {
				vectorToTarget = new Vector3 (_target.transform.position.x +0.5f,_target.transform.position.y,_target.transform.position.z);
			} else {
				vectorToTarget =  _target.GetComponent<BoxCollider2D>().bounds.center;
			}
			vectorToTarget -= new Vector3 (posCheck.x,posCheck.y, posCheck.z);
			float angle = Mathf.Atan2 (vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg - 90;
			Vector3 dir = Quaternion.AngleAxis (angle, Vector3.forward) * new Vector3 (0, 1, 1);
			switch (type) {
			case 2:
				GameObject bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet3") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 5:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet6") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 7:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet8") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 9:
				break;
			case 11:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet3") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 12:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet13") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 15:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet6") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 17:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet8") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 19:
				break;
			case 21:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet13") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 23:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet3") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 26:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet6") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 29:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet8") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 32:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet13") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 34:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/IceBall") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				bulletInstance.GetComponent<BulletEnemy>().isRoadExplosion = true;
				break;
			case 37:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet38") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			case 41:
				bulletPrefab = Resources.Load ("_Bullets/Enemy/Bullet8") as GameObject;
				bulletInstance = (GameObject)Instantiate (bulletPrefab, posCheck, Quaternion.AngleAxis (angle, Vector3.forward));
				break;
			}
			// Types 9 and 19 spawn nothing. Type 34 is launched with twice the force of the
			// others.
			if (type != 9 && type != 19) {
				if (type != 34) {
					bulletInstance.GetComponent<Rigidbody2D> ().AddForce (dir * 400f);
				} else {
					bulletInstance.GetComponent<Rigidbody2D> ().AddForce (dir * 800f);
				}
				bulletInstance.GetComponent<BulletEnemy> ()._damage = GetDamage (typeEnemy)*increaseDamage;
				bulletInstance.GetComponent<BulletEnemy> ().typeDamage = 1;
				bulletInstance.GetComponent<BulletEnemy> ()._enemy = gameObject;
			}
			// Every spawned bullet is removed after 0.7 seconds whether or not it has hit.
			Destroy (bulletInstance, 0.7f);
		}
	}
}
