/*
 * Drives the player's hero in a side-scrolling battle. Touch input moves the hero left or right
 * along a waypoint path. Each frame, Update scans SpawnController.listEnemyCurrent to choose an
 * idle, melee or ranged animation, and skill buttons start Spine skill animations. Damage is dealt
 * when Spine fires an "attack" event into ActiveSkillSpine, not when an animation is chosen.
 * Complete callbacks clear the isSkill and isCompleteSkill locks that block movement and further
 * skills. Health regenerates on a repeating two-second invoke and falls through DamagePlayer; when
 * the die or lose animation completes, OnGameOver is raised.
 */
using UnityEngine;
using Spine;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    public delegate void GameOverAction();
    
    /// <summary>
    /// Raised from CompleteSkill when the non-looping die or lose animation finishes.
    /// </summary>
    public static event GameOverAction OnGameOver;

    /// <summary>
    /// Camera whose world x position splits touches into left-move and right-move halves in
    /// OnTouchStart.
    /// </summary>
    public Transform mCam;
    /// <summary>
    /// Ranged projectile prefabs, one per hero, picked with indexHeroSelect - 1 when attack_2 fires
    /// its attack event.
    /// </summary>
    public GameObject[] _bullet;
    /// <summary>
    /// Projectile prefab launched by Skill2Active.
    /// </summary>
    public GameObject _bulide;
    /// <summary>
    /// Armor visual kept active by Skill5Armor until Skill5DeActive hides it.
    /// </summary>
    public GameObject _armor;
    /// <summary>
    /// Healing effect spawned by HPRecover, parented to the hero and destroyed after 0.6 seconds.
    /// </summary>
    public GameObject _hpRecover;
    /// <summary>
    /// Spawn point for ranged projectiles created in ActiveSkillSpine.
    /// </summary>
    public Transform posAttack2;

    /// <summary>
    /// Speed Update actually moves with. It is speedLocal only while a move touch is held, and zero
    /// otherwise, so MoveTowards leaves the hero in place.
    /// </summary>
    float speed;
    /// <summary>
    /// Percent chance, compared against a 0 to 99 roll, that the first enemy hit by a melee swing
    /// is knocked back.
    /// </summary>
    float knockBackChance;
    /// <summary>
    /// Hero movement speed from the data table, halved in Awake.
    /// </summary>
    float speedLocal;


    /// <summary>
    /// isMoveLeft stays true from the first left move until IDLE or MoveRight clears it, and it
    /// picks the waypoint Update moves toward. While isMove is true, enemies are not counted as
    /// targets, so the hero never attacks while walking.
    /// </summary>
    bool isMoveLeft, isMove, isAttack,isSkill;
    bool isAttackNear;
    /// <summary>
    /// Latch set when attack_2 starts and cleared when an attack_2 loop completes, so a near enemy
    /// cannot cut a ranged swing short by switching to attack_1.
    /// </summary>
    bool isAttackLong;

    /// <summary>
    /// Attack ranges in world units; the hero data stores them multiplied by 100.
    /// </summary>
    float mRangeNear;
    float mRangeLong;


    public SkeletonAnimation animController;
    /// <summary>
    /// False while a skill is running. ActiveSkill refuses new skills until CompleteSkill or
    /// CancelXoayYur sets it back to true.
    /// </summary>
    bool isCompleteSkill;

    MyDataService ds;
    int typeSkill;
    /// <summary>
    /// Current health; PlayerHealthMax is copied from its starting value in Start.
    /// </summary>
    public float PlayerHealth;
    public float PlayerHealthMax;
    public Transform cam1, cam2, cam3;

    /// <summary>
    /// Waypoints the hero walks between. For a right move the target is PathsMove[index + 1]; for a
    /// left move it is PathsMove[index].
    /// </summary>
    Vector3[] PathsMove;
    int index;


    // Health
    public tk2dClippedSprite healthBar;
    /// <summary>
    /// Red overlay flashed when a hit leaves the hero below 40% health; its alpha is driven by
    /// _bloodTweener.
    /// </summary>
    public tk2dSprite blood;
    Tweener _bloodTweener;

    /// <summary>
    /// Static, so there is one flag for the whole scene; Awake resets it to false each time a hero
    /// loads.
    /// </summary>
    public static bool isDie;

    /// <summary>
    /// Passive-skill values filled by SkillPassive. Each stays 0 when the selected hero's passive
    /// is null or does not set it.
    /// </summary>
    int _perStrong;
    int _perRebound;
    float _reduceDamage;
    float _reduceSpeed;
    float _reduceAttack;
    float _critChance;
    float _duration;

    /// <summary>
    /// Skeleton data per hero, selected in Start with indexHeroSelect - 1.
    /// </summary>
    public SkeletonDataAsset[] heroes;
    public GameObject _skill2Yur;
    /// <summary>
    /// While true, DamagePlayer ignores every hit. It is set only during the backing-off "lui"
    /// animation of a left move.
    /// </summary>
    public bool isImmortal;

    public Tween _tweenCam1;
    public Tween _tweenCam2;
    public Tween _tweenCam3;


    /// <summary>
    /// Awake resolves the path and movement speed, and runs SkillPassive so the passive values are
    /// ready before Start or any hit.
    /// </summary>
    void Awake()
    {
        _critChance = 0;
        isDie = false;
        typeSkill = 5;
        ds = ReadDataController.ds;
        isCompleteSkill = true;

        PathsMove = GameObject.FindGameObjectWithTag("Path").GetComponent<Paths>().arrPathsHero;

        // The hero is kept at depth z = 2. Update preserves that z when moving toward waypoints.
        transform.position = new Vector3(transform.position.x, transform.position.y, 2f);

        speedLocal = ReadDataController.listHeroModel[SaveVariable.indexHeroSelect - 1].movement_speed / 2f;
        SkillPassive();
    }

    /// <summary>
    /// Start reads the per-hero combat values, swaps in the selected hero's skeleton, then
    /// subscribes to the Spine callbacks that drive skills and damage.
    /// </summary>
    void Start()
    {
        // Get info used
        PlayerHealth = GameController._healthPlayer;
        // Dividing by 100 converts the stored range into world units; for example, 250 becomes
        // 2.5.
        mRangeNear = ReadDataController.listHeroModel[SaveVariable.indexHeroSelect - 1].attack_near_distance / 100f;
        mRangeLong = ReadDataController.listHeroModel[SaveVariable.indexHeroSelect - 1].attack_long_distance / 100f;
        knockBackChance = ReadDataController.listHeroModel[SaveVariable.indexHeroSelect - 1].knockback_chance;

        // The skeleton data asset is swapped before Reset so that the animation state fetched
        // below belongs to the selected hero's skeleton.
        GetComponent<SkeletonAnimation>().skeletonDataAsset = heroes[SaveVariable.indexHeroSelect - 1];
        GetComponent<SkeletonAnimation>().Reset();

        animController = GetComponent<SkeletonAnimation>();
        // TimeScale speeds up or slows down every animation of the hero, and with it how often
        // attack events fire and deal damage.
        switch (SaveVariable.indexHeroSelect)
        {
            case 1:
                animController.state.TimeScale = 0.95f;
                break;
            case 2:
                animController.state.TimeScale = 1f;
                break;
            case 3:
                animController.state.TimeScale = 1.2f;
                break;


            default:
                break;
        }

        PlayerHealthMax = PlayerHealth;

        // These three callbacks carry the game logic: Complete releases skill locks and ends the
        // game, Start resets the melee sound cycle, and Event deals damage.
        animController.state.Complete += CompleteSkill;
        animController.state.Start += StartSkill;
        animController.state.Event += ActiveSkillSpine;

        // Regeneration starts at once and repeats every 2 seconds until CancelAutoRecover stops it
        // on death.
        InvokeRepeating("HPAutoRecover", 0, 2);
    }

    void OnEnable()
    {
        // Touch handlers are attached while the object is enabled and removed in OnDisable, so a
        // disabled hero ignores touches.
        EasyTouch.On_TouchDown += OnTouchStart;
        EasyTouch.On_TouchUp += On_TouchUp;
    }


    void OnDisable()
    {
        EasyTouch.On_TouchDown -= OnTouchStart;
        EasyTouch.On_TouchUp -= On_TouchUp;

        // The Spine handlers are removed here as well, so they stop firing into a disabled hero.
        animController.state.Complete -= CompleteSkill;
        animController.state.Start -= StartSkill;
        animController.state.Event -= ActiveSkillSpine;
    }

    /// <summary>
    /// Chooses a move direction for a touch press on an object tagged MainCamera. Touches on any
    /// other object, or with no object, do nothing.
    /// </summary>
    void OnTouchStart(Gesture gesture)
    {

        // Only the most recently added finger steers. Earlier fingers that are still down are
        // ignored.
        if (gesture.fingerIndex == gesture.touchCount - 1)
        {
            // Left of the camera's x means move left; otherwise the same tagged pick means move
            // right.
            if (mCam.GetComponent<Camera>().ScreenToWorldPoint(gesture.position).x < mCam.position.x && gesture.pickedObject != null 
				&& gesture.pickedObject.tag == "MainCamera")
            {
                MoveLeft();
            }
            else if (gesture.pickedObject != null && gesture.pickedObject.tag == "MainCamera")
            {
                MoveRight();
            }
        }
    }

    /// <summary>
    /// Releasing any finger stops movement, even if another finger is still down.
    /// </summary>
    void On_TouchUp(Gesture gesture)
    {
        IDLE();
    }


    /// <summary>
    /// Stops the hero and picks the resting animation; it has no effect during a skill or after
    /// death.
    /// </summary>
    private void IDLE()
    {
        if (!isSkill && !isDie)
        {
            isImmortal = false;
            isMove = false;
            speed = 0.0f;
            if (GameController.isWin)
            {
                // Each comparison of state.ToString() with an animation name keeps a looping
                // animation that is already playing from restarting.
                if (animController.state.ToString() != "win")
                {
                    animController.state.SetAnimation(0, "win", true);
                }
            }
            else if(animController.state.ToString()!= "dung im" && 
                animController.state.ToString()!="attack_1" 
                && animController.state.ToString() != "attack_2"){
				animController.state.SetAnimation(0, "dung im", true);
            }
            // Ending a left move cancels the pending FlipChar and turns the hero back to face
            // right.
            if (isMoveLeft)
            {
                isMoveLeft = false;
                CancelInvoke("FlipChar");
                animController.skeleton.FlipX = false;
            }
        }
    }

    /// <summary>
    /// A left move starts as a backing-off step while the hero still faces right, and turns into a
    /// run once FlipChar flips the skeleton a second later.
    /// </summary>
    void MoveLeft()
    {
        if (!isSkill && !isDie)
        {
            if (SaveVariable._isTut && TutorialGameController.index == 4)
                GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialGameController>().SwitchTut();
			
            isMove = true;
            speed = speedLocal;
            // FlipX false means the hero still faces right, so it plays "lui" and is immune to
            // damage until FlipChar runs.
            if (animController.skeleton.FlipX == false)
            {
                if (animController.state.ToString() != "lui")
                {
                    isImmortal = true;
                    animController.state.SetAnimation(0, "lui", true);
                }
            }
            else
            {
                if (animController.state.ToString() != "run")
                {
                    isImmortal = false;
                    animController.state.SetAnimation(0, "run", true);
                }
            }
            // FlipChar is scheduled only on the first left move. Repeated left touches do not push
            // the one-second turn back.
            if (!isMoveLeft)
            {
                Invoke("FlipChar", 1);
                isMoveLeft = true;
            }
        }
    }

    /// <summary>
    /// Turns the hero to face left after one second of holding a left move, and switches the
    /// backing-off animation to a run.
    /// </summary>
    void FlipChar()
    {
        // The immunity of backing off ends here even when a skill keeps the hero from turning.
        isImmortal = false;
        if (!isSkill && !isDie)
        {
            animController.skeleton.FlipX = true;
            if (animController.state.ToString() != "run")
            {
                animController.state.SetAnimation(0, "run", true);
            }
        }
    }

    /// <summary>
    /// Moves right. Any pending left turn is cancelled and the hero faces right again at once.
    /// </summary>
    void MoveRight()
    {
        if (!isSkill && !isDie)
        {
            isImmortal = false;
            isMove = true;
            speed = speedLocal;
            if (animController.state.ToString() != "run")
            {
                animController.state.SetAnimation(0, "run", true);
            }
            if (isMoveLeft)
            {
                CancelInvoke("FlipChar");
                isMoveLeft = false;
                animController.skeleton.FlipX = false;
            }
        }
    }

    /// <summary>
    /// Steps index one waypoint in the travel direction when the hero is within 0.0002 units of
    /// PathsMove[index].
    /// </summary>
    void MoveComplete()
    {
        if (Vector3.Distance(transform.position, PathsMove[index]) < 0.0002f && index < PathsMove.Length)
        {
            if (!isMoveLeft)
                index++;
            else
                index--;
        }
    }

    /// <summary>
    /// Each frame, Update moves the hero along the path, then decides whether to attack, rest or
    /// play the win animation. The decision is skipped while a skill runs or after death.
    /// </summary>
    void Update()
    {
        if (isDie)
            return;

        // Advance or step back along the path when a waypoint is reached
        if (index < PathsMove.Length - 2 && !isMoveLeft
            && Mathf.Abs(transform.position.x - PathsMove[index + 1].x) < 0.1f)
        {
            index++;
        }
        if (index > 0 && isMoveLeft
            && Mathf.Abs(transform.position.x - PathsMove[index].x) < 0.1f)
        {
            index--;
        }

        // When moving right the target is the next waypoint, so index must stay below
        // PathsMove.Length - 1. The checks above only advance index up to PathsMove.Length - 2,
        // and only step back while index > 0.
        Vector3 target = isMoveLeft ? PathsMove[index] : PathsMove[index + 1];
        // With speed 0 the hero stays in place. MoveTowards never overshoots the target, so
        // reaching a waypoint needs no correction.
        transform.position = Vector3.MoveTowards(transform.position,
            new Vector3(target.x, target.y, transform.position.z), Time.deltaTime * speed);
        // The clamp keeps x between -6.5 and 33 even when waypoints lie outside that range.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -6.5f, 33f), transform.position.y, transform.position.z);

        // Look for enemies in range
        isAttack = false;
        isAttackNear = false;
        foreach (GameObject enemy in SpawnController.listEnemyCurrent)
        {
            if (enemy == null)
                continue;

            // Only enemies to the right of the hero count, and none count while it is moving. An
            // enemy inside mRangeNear also sets isAttackNear, because the near range is checked
            // inside the long-range test.
            if (enemy.transform.position.x > transform.position.x && !isMove
                && Vector2.Distance(transform.position, enemy.transform.position) < mRangeLong)
            {
                isAttack = true;
                if (Vector2.Distance(enemy.transform.position, transform.position) < mRangeNear)
                    isAttackNear = true;
            }
        }

        // Target detection above still runs during a skill; only the animation choice below is
        // skipped.
        if (isSkill || isDie)
            return;

        if (isAttack)
        {
            // Example: an enemy at distance 1 with mRangeNear 1.5 gives attack_1, unless an
            // attack_2 loop is still running. In that case the latch keeps attack_2 until
            // CompleteSkill clears isAttackLong.
            if (isAttackNear && !isAttackLong)
            {
                if (animController.state.ToString() != "attack_1")
                    animController.state.SetAnimation(0, "attack_1", true);
            }
            else if (animController.state.ToString() != "attack_2")
            {
                animController.state.SetAnimation(0, "attack_2", true);
                isAttackLong = true;
            }
        }
        else if (!isMove)
        {
            // With no target and no movement, the hero rests, or plays the win animation once
            // GameController.isWin is set.
            if (GameController.isWin)
            {
                if (animController.state.ToString() != "win")
                    animController.state.SetAnimation(0, "win", true);
            }
            else if (animController.state.ToString() != "dung im")
            {
                animController.state.SetAnimation(0, "dung im", true);
            }
        }
    }

	/// <summary>
	/// Button handler for skills. It ignores clicks while the button is cooling down or another
	/// skill is still running.
	/// </summary>
	public void ActiveSkill(tk2dUIItem skillItem)
	{
        AudioController.Play ("Click");
		if (!skillItem.GetComponent<BtnSkills>().isCoudown && isCompleteSkill) 
		{
            if (SaveVariable._isTut && TutorialGameController.index == 5)
                GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialGameController>().SwitchTut();
			
			// The cooldown starts before the skill runs, so a skill that does nothing, for example
			// during death, still uses its cooldown.
			skillItem.GetComponent<BtnSkills>().CoutDown();
			SkillActive (skillItem.GetComponent<BtnSkills> ()._type);
            // Counts every accepted skill press, including ones ignored by SkillActive after
            // death.
            SaveVariable._TotalSkillCalledDaily += 1;
		}
	}

	/// <summary>
	/// Maps a button's skill code to an action. Most codes lock the hero with isSkill and start a
	/// looping skill animation; the hero-specific effect is chosen later in ActiveSkillSpine by
	/// animation name and hero. Codes not listed do nothing.
	/// </summary>
	private void SkillActive(int _typeSkill)
	{
		if (!isDie) {
			switch (_typeSkill) {
			// Codes 100, 108 and 106 all play skill_1. Which damage it deals depends only on
			// indexHeroSelect.
			case 100:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_1")
					animController.state.SetAnimation (0, "skill_1", true);
				break;
			// Code 110 fires at once, with no animation and no isSkill or isCompleteSkill lock.
			case 110:
				Skill2Active ();
				break;
			case 102:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_2")
					animController.state.SetAnimation (0, "skill_2", true);
				break;
			case 103:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_3")
					animController.state.SetAnimation (0, "skill_3", true);
				break;
			// Codes 101 and 109 both play skill_4.
			case 101:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_4")
					animController.state.SetAnimation (0, "skill_4", true);
				break;
			case 105:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_5")
					animController.state.SetAnimation (0, "skill_5", true);
				break;
			case 108:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_1")
					animController.state.SetAnimation (0, "skill_1", true);
				break;
			case 109:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_4")
					animController.state.SetAnimation (0, "skill_4", true);
				break;
			case 106:
				isMove = false;
				speed = 0.0f;
				isSkill = true;
				isCompleteSkill = false;
				if (animController.state.ToString () != "skill_1")
					animController.state.SetAnimation (0, "skill_1", true);
				break;
			// Code 107 is the spinning skill. It hides the hero but sets no isSkill, so movement
			// and auto-attack checks keep running.
			case 107:
				SkillXoayYur ();
				break;
			}
		}
	}
	/// <summary>
	/// Hides the hero's mesh, shows the spin effect, and damages nearby enemies every half second
	/// until CancelXoayYur runs after the skill's duration.
	/// </summary>
	void SkillXoayYur()
	{ 
		isCompleteSkill = false;
        AudioController.Play("SkillXoayYur");
        // The end is scheduled before the damage loop starts, so both use the same
        // GameController._skill2Yur values.
        Invoke ("CancelXoayYur", GameController._skill2Yur.duration);
        GetComponent<MeshRenderer>().enabled = false;
		_skill2Yur.SetActive (true);
		InvokeRepeating ("DamageEnemySkill", 0, 0.5f);
	}

	/// <summary>
	/// Hits every live enemy within mRangeLong on either side, with knockback; unlike normal
	/// attacks, it has no facing or movement check.
	/// </summary>
	void DamageEnemySkill()
	{
		foreach (GameObject enemy in SpawnController.listEnemyCurrent) {
			if (enemy != null && Vector2.Distance (enemy.transform.position, this.transform.position) < mRangeLong) {
				enemy.GetComponent<HealthEnemy> ().DamageEnemy (GameController._skill2Yur.skills_damage, true);
			}
		}
	}

	/// <summary>
	/// Stops the damage loop, shows the hero again and allows the next skill.
	/// </summary>
	void CancelXoayYur()
	{
		CancelInvoke ("DamageEnemySkill");
		GetComponent<MeshRenderer>().enabled = true;
		_skill2Yur.SetActive (false);
		isCompleteSkill = true;
	}

    //Set Atrack State for Zeus    
    public int _attackIndex = 0;
    /// <summary>
    /// Called by Spine whenever an animation starts on a track. It restarts the three-step Zeus
    /// melee sound cycle and plays the Zeus skill_1 sound.
    /// </summary>
    private void StartSkill(Spine.AnimationState state, int trackIndex)
    {
        _attackIndex = 0;

        if(state.ToString() == "skill_1" && SaveVariable.indexHeroSelect == 1){
            AudioController.Play("Skill1Zeus");
        }
    }

    /// <summary>
    /// Called each time an animation finishes a loop. Looping skills therefore release their lock
    /// after one pass, and the next Update then picks the normal animation.
    /// </summary>
    private void CompleteSkill(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == "attack_1" || state.ToString() == "attack_2")
        {
            if (state.ToString() == "attack_2")
            {
                isAttackLong = false;
            }

            // Finishing an attack loop also re-enables skills.
            isCompleteSkill = true;
        }

        if (state.ToString() == "skill_1")
        {
            isSkill = false;
            isCompleteSkill = true;
        }

        if (state.ToString() == "skill_2")
        {
            isSkill = false;
            isCompleteSkill = true;
        }

        if (state.ToString() == "skill_3")
        {
            isSkill = false;
            isCompleteSkill = true;
        }

        if (state.ToString() == "skill_4")
        {
            isSkill = false;
            isCompleteSkill = true;
        }
        if (state.ToString() == "skill_5")
        {
            isSkill = false;
            isCompleteSkill = true;
        }

        // die comes from GameOver and lose from HomeDie. Both are non-looping, so each raises
        // OnGameOver once.
        if (state.ToString() == "die")
        {
            OnGameOver();
        }

        if (state.ToString() == "lose")
        {
            OnGameOver();
        }
    }

    /// <summary>
    /// Picks the bar colour by health band, then clips the bar to the health fraction.
    /// </summary>
    public void UpdateBarHeath()
    {
        // Above 70% uses the first sprite, above 40% the second, otherwise the third.
        if (PlayerHealth > PlayerHealthMax * 70 / 100)
            healthBar.SetSprite("zhandou_hero_xue_1");
        else if(PlayerHealth > PlayerHealthMax * 40 / 100)
            healthBar.SetSprite("zhandou_hero_xue_2");
        else
            healthBar.SetSprite("zhandou_hero_xue_3");

        // The clip rect is offset by the health fraction minus one. At 30 of 100 health the rect
        // starts at -0.7, so only the first 0.3 of the bar stays visible.
        healthBar.ClipRect = new Rect(PlayerHealth / PlayerHealthMax - 1, 0, 1, 1);       
    }

    /// <summary>
    /// Heals 5% of max health per tick, increased by _perStrong percent. With max 1000 and
    /// _perStrong 20, each tick heals 50 + 20 * 50 / 100 = 60, capped at max.
    /// </summary>
    void HPAutoRecover()
    {
        float hpRecoverEveryTime = PlayerHealthMax * 5 / 100 + _perStrong * (PlayerHealthMax * 5 / 100) / 100;
        // Checking the gap before adding keeps health from ever passing the maximum.
        if (PlayerHealth < PlayerHealthMax - hpRecoverEveryTime)
            PlayerHealth += hpRecoverEveryTime;
        else
            PlayerHealth = PlayerHealthMax;

        UpdateBarHeath();
    }

    /// <summary>
    /// Refills health and redraws the bar.
    /// </summary>
    void MaxHealth()
    {
        PlayerHealth = PlayerHealthMax;
        UpdateBarHeath();
    }

    /// <summary>
    /// Applies an enemy hit unless the hero is dead, immune from backing off, or the level is
    /// already won.
    /// </summary>
    public void DamagePlayer(float _damage, GameObject culprit)
    {
        if (!isDie && !isImmortal && !GameController.isWin)
        {
            if (SaveVariable._isTut && TutorialGameController.index == 3)
                GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialGameController>().SwitchTut();

		    // A known attacker takes _perRebound percent of the raw hit back, without knockback.
		    // For example, 50 damage with _perRebound 10 reflects 5. The culprit must carry a
		    // HealthEnemy component.
		    if (culprit != null) 
		    {
			    culprit.GetComponent<HealthEnemy> ().DamageEnemy (_damage * _perRebound / 100, false);
		    }
		
            // Armor lowers each hit by a flat amount, not a percentage, down to no damage at all.
            // _reduceDamage is only non-zero while Skill5Armor is active.
            PlayerHealth -= Mathf.Max(0, _damage - _reduceDamage);
            
		    // On death, health is pinned to 0 and the die animation starts, which later raises
		    // OnGameOver. The red flash is cleared and regeneration stops.
		    if(PlayerHealth <= 0)
            {
                AudioController.Play("PlayerDead");
                isDie = true;
                PlayerHealth = 0;
                GameOver();
                blood.color = new Color (1, 1, 1, 0);
                if (_bloodTweener != null)
                    _bloodTweener.Kill();
                CancelAutoRecover();
            }

            // Below 40% of max health, each hit that doesn't kill restarts the red flash at full
            // opacity and fades it out over one second. The previous tween is killed first so two
            // fades never overlap.
            else if (PlayerHealth < PlayerHealthMax * 40 / 100)
            {
                if (_bloodTweener != null)
                    _bloodTweener.Kill();
                blood.color = new Color (1, 1, 1, 1);
                _bloodTweener = blood.DOFade(0, 1f);
            }

            UpdateBarHeath();
        }
    }

    /// <summary>
    /// Stops the repeating regeneration started in Start or RevivalPlayer.
    /// </summary>
    public void CancelAutoRecover()
    {
        CancelInvoke("HPAutoRecover");
    }

    /// <summary>
    /// Revives at full health. Flags are cleared before IDLE, which does nothing while isDie or
    /// isSkill is set.
    /// </summary>
    public void RevivalPlayer()
    {
        PlayerHealth = PlayerHealthMax;
        isDie = false;
        isSkill = false;
        IDLE();
        UpdateBarHeath();

        // Regeneration was cancelled on death, so it is restarted here.
        InvokeRepeating("HPAutoRecover", 0, 2);
    }

    /// <summary>
    /// Handles Spine events fired by the current animation. An "attack" event (or "attack final"
    /// for melee) is when damage is actually dealt, chosen by animation name and by hero.
    /// </summary>
    void ActiveSkillSpine(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (state.ToString() == "attack_2")
        {
            if (e.ToString() == "attack")
            {
                // Instantiate bullet
                GameObject bullet = Instantiate(_bullet[SaveVariable.indexHeroSelect - 1], posAttack2.position, transform.rotation) as GameObject;
                // Only heroes 2 and 3 play a sound when the projectile is launched.
                switch(SaveVariable.indexHeroSelect){
                    case 1:
                        break;
                    case 2:
                        AudioController.Play("YurRange");
                        break;
                    case 3:
                        AudioController.Play("BingRange");
                        break;
                }

                        // Get Chance Crit
                int critRoll = Random.Range(0, 100);
                // The roll is 0 to 99, so a _critChance of 25 doubles damage in 25 of 100 rolls.
                // With the default 0, no crit happens.
                int critMultiplier;
                if (critRoll < _critChance)
                    critMultiplier = 2;
                else
                    critMultiplier = 1;

                // The projectile gets its damage, slow duration and slow amounts from the Bing
                // passive values; for other heroes these stay 0.
                bullet.GetComponent<AxeZeus>()._damage = GameController._RangeAttack.skills_damage * critMultiplier;   
                bullet.GetComponent<AxeZeus>().duration = _duration;     
                bullet.GetComponent<AxeZeus>().reduceAttack = _reduceAttack;  
                bullet.GetComponent<AxeZeus>().reduceSpeed = _reduceSpeed;  
            }
        }
        else if (state.ToString() == "attack_1")
        {
            if (e.ToString() == "attack" || e.ToString() == "attack final")
            {
                // Knockback is rolled once per swing. The knockBackUsed flag lets only the first enemy in
                // range be knocked back. Every other enemy in range takes plain damage, each with
                // its own crit roll.
                int knockBackRoll = Random.Range(0, 100);
                // Set to true after the first enemy that is hit, whether or not that enemy was
                // knocked back.
                bool knockBackUsed = false;
                switch(SaveVariable.indexHeroSelect){
                    case 1:
                        // The Zeus melee sound cycles through three clips on successive attack
                        // events; StartSkill resets it to the first clip.
                        if (_attackIndex == 0)
                        {
                            AudioController.Play("ZeusMelee1");
                            _attackIndex++;
                        }
                        else if (_attackIndex == 1)
                        {
                            AudioController.Play("ZeusMelee2");
                            _attackIndex++;
                        }
                        else if (_attackIndex == 2)
                        {
                            AudioController.Play("ZeusMelee3");
                            _attackIndex = 0;
                        }
                        break;
                    case 2:
                        AudioController.Play("YurMelee");
                        break;
                    case 3:
                        AudioController.Play("BingMelee");
                        break;
                }


                foreach (GameObject enemy in SpawnController.listEnemyCurrent)
                {
                    if (enemy != null)
                    {
                        
                        // Same target rule as Update: only enemies ahead of the hero, within
                        // mRangeNear, and only while it is not moving.
                        if (enemy.transform.position.x > transform.position.x && Vector2.Distance (enemy.transform.position, this.transform.position) < mRangeNear && !isMove ) 
                        {
                            // Get Chance Crit
                            int critRoll = Random.Range(0, 100);
                            int critMultiplier;
                            if (critRoll < _critChance)
                                critMultiplier = 2;
                            else
                                critMultiplier = 1;
                            // Get Chance Knock Back

							if(!knockBackUsed)
							{
                            // Example: with knockBackChance 30, a roll of 12 knocks the first
                            // enemy back and a roll of 45 does not.
                            if (knockBackRoll < knockBackChance)
                            {
                                enemy.GetComponent<HealthEnemy>().DamageEnemy(GameController._MeleeAttack.skills_damage * critMultiplier, true);
                            }
                            else
                            {
                                enemy.GetComponent<HealthEnemy>().DamageEnemy(GameController._MeleeAttack.skills_damage * critMultiplier, false);
                            }
							}
							else
							{
								 enemy.GetComponent<HealthEnemy>().DamageEnemy(GameController._MeleeAttack.skills_damage * critMultiplier, false);
							}
							
							knockBackUsed = true;
                        }
                    }
                }
            }
        }
        else if (state.ToString() == "skill_1")
        {
            // skill_1's attack event deals hero-specific damage; heroes outside 1 to 3 do nothing.
            if (e.ToString() == "attack")
            {
                switch (SaveVariable.indexHeroSelect)
                {
                    case 1:
                        DamageSkill1Zeus();
                        break;
                    case 2:
                        DamageSkill1Yur();
                        break;
                    case 3:
                        DamageSkill1Bing();
                        break;


                    default:
                        break;
                }
            }
        }

        else if (state.ToString() == "skill_2")
        {
            // skill_2 summons the lightning strike for any hero.
            if (e.ToString() == "attack")
            {
                Skill3Active();
            }

        }

        else if (state.ToString() == "skill_3")
        {
            if (e.ToString() == "attack")
            {
                // skill_3 opens the summoning gate for any hero.
                Skill4Active();
            }


        }

        else if (state.ToString() == "skill_4")
        {
            if (e.ToString() == "attack")
            {
                // skill_4 shows the Zeus appear effect for hero 1 and the Bing sweep for hero 3.
                // For hero 2 the event does nothing.
                switch (SaveVariable.indexHeroSelect)
                {
                    case 1:
                        Skill5Active();
                        break;
                    case 2:

                        break;
                    case 3:
                        // Skill Bing
                        MuaSaoBang();
                        break;


                    default:
                        break;
                }
                
            }



        }

        else if (state.ToString() == "skill_5")
        {
            // skill_5 summons a tank for any hero.
            if (e.ToString() == "attack")
            {
               SkillTank();
            }
        }
    }

    /// <summary>
    /// Plays the sweep effect ahead of the hero, then damages and slows the movement and attack
    /// speed of every enemy ahead within mRangeLong.
    /// </summary>
    void MuaSaoBang()
    {
        AudioController.Play("BingSkill2");
        GameObject MuaSaoBang = Resources.Load("Skill/Bing/SkillSaoBang") as GameObject;
        GameObject MuaSaoBangClone = Instantiate(MuaSaoBang, new Vector3(transform.position.x + 3.35f , transform.position.y + 1.27f, 2.2f), transform.rotation) as GameObject;
        foreach (GameObject enemy in SpawnController.listEnemyCurrent)
        {
            if (enemy != null)
            {
                if (enemy.transform.position.x > transform.position.x && Vector2.Distance(enemy.transform.position, this.transform.position) < mRangeLong)
                {
                    enemy.GetComponent<HealthEnemy>().DamageEnemy(GameController._skill2Bing.skills_damage, false);
                    enemy.GetComponent<HealthEnemy>().ReduceMove(GameController._skill2Bing.reduce_move_speed, GameController._skill2Bing.duration);
                    enemy.GetComponent<HealthEnemy>().ReduceAttack(GameController._skill2Bing.reduce_attack_speed, GameController._skill2Bing.duration);
                }
            }
        }

        // The effect object is destroyed 1.8 seconds after spawning; the damage is applied once,
        // immediately.
        Destroy(MuaSaoBangClone, 1.8f);

    }

    /// <summary>
    /// Asks the spawner found by the ControllerSpawn tag to create a tank, then counts the use.
    /// </summary>
    void SkillTank()
    {
        GameObject.FindGameObjectWithTag("ControllerSpawn").GetComponent<SpawnController>().SpawnTank();
        SaveVariable._TotalSummonTankCalled += 1;       
        
    }

    /// <summary>
    /// Launches the projectile from 4 units above the hero, aimed down and to the right.
    /// </summary>
    void Skill2Active()
    {
        // The aim vector is (6, -4) in x and y. atan2 gives about -33.7 degrees, and the two
        // subtractions bring rot_z to about -133.7.
        Vector3 aimVector = new Vector3(transform.position.x + 6.0f, transform.position.y, 0) - new Vector3(transform.position.x,transform.position.y + 4.0f,transform.position.z);
        float rot_z = Mathf.Atan2 (aimVector.y , aimVector.x) * Mathf.Rad2Deg;
        rot_z -= 90;
        rot_z -= 10;
        // Rotating (0, 1) by -133.7 degrees gives about (0.72, -0.69), so the force pushes right
        // and down. Rigidbody2D.AddForce drops the z part.
        Vector3 launchDirection = Quaternion.AngleAxis (rot_z, Vector3.forward) * new Vector3(0, 1, 1);
        GameObject bullet = Instantiate (_bulide, new Vector3 (transform.position.x, transform.position.y + 4.0f, transform.position.z), Quaternion.AngleAxis (rot_z, Vector3.forward))as GameObject;
        
        bullet.GetComponent<Rigidbody2D> ().AddForce (launchDirection * 600.0f);
        bullet.GetComponent<BulletSkill> ()._damage = GameController._skillBulide.skills_damage;
    }

    /// <summary>
    /// Spawns the lightning effect just ahead of the hero; the SkillRange component on it deals the
    /// damage.
    /// </summary>
    void Skill3Active()
    {
        GameObject skill3Sample = Resources.Load("Skill/Zeus/Skill3Zeus") as GameObject;
        GameObject skill3 = Instantiate ( skill3Sample, new Vector3 (transform.position.x + 1.5f, transform.position.y + 0.3f, transform.position.z), skill3Sample.transform.rotation) as GameObject;
        
        AudioController.Play("Lightning");
        skill3.GetComponent<SkillRange> ()._damage = GameController._skillLighting.skills_damage;
        // The effect is destroyed after 0.7 seconds.
        Destroy(skill3, 0.7f);
        SaveVariable._TotalLightingCalled += 1;	
    }

    /// <summary>
    /// Plays the non-looping die animation; its completion raises OnGameOver through CompleteSkill.
    /// </summary>
    public void GameOver()
    {
        animController.state.SetAnimation(0, "die", false);
    }

    /// <summary>
    /// Loss caused by the defended base rather than hero health. The hero plays lose and stops
    /// acting, and every live enemy switches to its looping win animation.
    /// </summary>
    public void HomeDie()
    {
        animController.state.SetAnimation(0, "lose", false);
        isDie = true;
        // All Enemy WIN
        foreach (GameObject enemy in SpawnController.listEnemyCurrent)
        {
            if (enemy != null)
            {
                enemy.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "win", true);
            }
        }
        
    }

    /// <summary>
    /// Opens a summoning gate 2 units behind the hero; the skill's damage value becomes the gate's
    /// maxEnergy.
    /// </summary>
    void Skill4Active()
    {
        SaveVariable._TotalSummonAllyCalled += 1;     
        GameObject gateSample = Resources.Load("Skill/Zeus/GateSkill4") as GameObject;
        GameObject gate = Instantiate(gateSample, new Vector3(transform.position.x - 2, transform.position.y, transform.position.z), gateSample.transform.rotation) as GameObject;
        gate.GetComponent<Skill4>().maxEnergy = GameController._skillSummon.skills_damage;
        
    }

	/// <summary>
	/// Spawns the Zeus appear effect 0.3 units below the hero.
	/// </summary>
	void Skill5Active()
	{
		GameObject skill5Sample = Resources.Load ("Skill/Zeus/Skill5Apear") as GameObject;
		GameObject skill5 = Instantiate(skill5Sample	,
			new Vector3(transform.position.x,transform.position.y - 0.3f,transform.position.z)
			,skill5Sample.transform.rotation) as GameObject; 
	}

    /// <summary>
    /// Heals a fixed amount capped at max health, redraws the bar, and shows a short healing effect
    /// that follows the hero.
    /// </summary>
    public void HPRecover(float hp)
    {
        AudioController.Play("HoiMau");
        if (PlayerHealth + hp < PlayerHealthMax)
        {
            PlayerHealth += hp;
        }
        else
        {
            PlayerHealth = PlayerHealthMax;
        }
        UpdateBarHeath();
        GameObject recoverEffect = Instantiate(_hpRecover, new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), transform.rotation)as GameObject;
        recoverEffect.transform.parent = transform;
        Destroy(recoverEffect, 0.6f);
    }

    /// <summary>
    /// Turns on armor for the skill's duration. While it lasts, DamagePlayer subtracts reduce_hurt
    /// from every hit.
    /// </summary>
    public void Skill5Armor()
    {
        _armor.SetActive(true);
        Invoke("Skill5DeActive", GameController._skillArmor.duration);
        SaveVariable._TotalArmorUsed += 1;
        _reduceDamage = GameController._skillArmor.reduce_hurt;
    }

    /// <summary>
    /// Ends the armor: the visual is hidden and hits take full damage again.
    /// </summary>
    void Skill5DeActive()
    {
        _armor.SetActive(false);
        _reduceDamage = 0;
    }

    /// <summary>
    /// Zeus skill_1 hits every enemy within mRangeLong on either side, with knockback and a
    /// movement slow. Nothing is hit if the hero is moving when the event fires.
    /// </summary>
    void DamageSkill1Zeus()
    {
        foreach (GameObject enemy in SpawnController.listEnemyCurrent)
        {
            if (enemy != null && Vector2.Distance(enemy.transform.position, this.transform.position) < mRangeLong && !isMove)
            {
                enemy.GetComponent<HealthEnemy>().DamageEnemy(GameController._skill1Zeus.skills_damage, true);
                enemy.GetComponent<HealthEnemy>().ReduceMove(GameController._skill1Zeus.reduce_move_speed, GameController._skill1Zeus.duration);
            }
        }
    }

    /// <summary>
    /// Yur skill_1 slows the movement and attack speed of every live enemy, whatever its distance,
    /// and deals no damage.
    /// </summary>
    void DamageSkill1Yur()
    {
        foreach (GameObject enemy in SpawnController.listEnemyCurrent)
        {
            if (enemy != null)
            {
                enemy.GetComponent<HealthEnemy>().ReduceMove(GameController._skill1Yur.reduce_move_speed, GameController._skill1Yur.duration);
                enemy.GetComponent<HealthEnemy>().ReduceAttack(GameController._skill1Yur.reduce_attack_speed, GameController._skill1Yur.duration);

                GameObject flower = Instantiate(Resources.Load("Skill/Yur/SkillYur1") as GameObject
                                        , new Vector3(enemy.transform.position.x, enemy.transform.position.y + 0.5f, enemy.transform.position.z + 0.0001f)
                                            , transform.rotation) as GameObject;
                // The flower is parented to the enemy so it follows it, then placed just above and
                // in front of it.
                flower.transform.parent = enemy.transform;
                flower.transform.localPosition = new Vector3(0, 0.6f, -0.1f);

                // The flower lasts exactly as long as the slow it marks.
                Destroy(flower, GameController._skill1Yur.duration);
            }
        }
    }

    /// <summary>
    /// Bing skill_1 knocks back and damages enemies ahead within mRangeLong, but only while the
    /// hero is not moving.
    /// </summary>
    void DamageSkill1Bing()
    {
        foreach (GameObject enemy in SpawnController.listEnemyCurrent)
        {
            if (enemy != null)
            {
                if (enemy.transform.position.x > transform.position.x && Vector2.Distance(enemy.transform.position, this.transform.position) < mRangeLong && !isMove)
                {
                    enemy.GetComponent<HealthEnemy>().DamageEnemy(GameController._skill1Bing.skills_damage, true);
                }
            }
        }
    }


    /// <summary>
    /// Copies the selected hero's passive bonuses into the private fields. Heroes outside 1 to 3,
    /// or a null passive, leave them at their defaults.
    /// </summary>
    void SkillPassive()
    {
        switch (SaveVariable.indexHeroSelect)
        {
            case 1:
                // Zeus gets stronger regeneration through _perStrong and damage reflection through
                // _perRebound.
                if (GameController._skillPasssiveZeus != null)
                {
                    _perStrong = GameController._skillPasssiveZeus.improve_per;
                    _perRebound = GameController._skillPasssiveZeus.rebound_hurt_per;
                }

                break;
            case 2:
                if (GameController._skillPasssiveYur != null)
                {
                    _critChance = GameController._skillPasssiveYur.tigger_prob;
                }
                break;
            case 3:
                // Bing gets a crit chance plus the slow that its ranged projectiles carry.
                if (GameController._skillPasssiveBing != null)
                {
                    _critChance = GameController._skillPasssiveBing.tigger_prob;
                    _reduceSpeed = GameController._skillPasssiveBing.reduce_move_speed;
                    _reduceAttack = GameController._skillPasssiveBing.reduce_attack_speed;
                    _duration = GameController._skillPasssiveBing.duration;
                }
                break;


            default:
                break;
        }


    }





}
