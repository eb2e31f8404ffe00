/*
 * Runs the life of one pooled enemy. onSpawn readies it with full health, colliders and movement.
 * Trigger hits and setDamage subtract health and refresh the health bar. The first drop to zero or
 * below runs the death sequence once, raises OnEnemyKilled and starts recycleSelf, which returns
 * the object to the pool after recycleDelay. Subclasses override playDeathAnimation to add rewards
 * and effects, and call the base version. State lives in isAlive, health and MAX_HEALTH, plus
 * shared counters and tutorial flags in Constants that can block damage entirely.
 */
using UnityEngine;
using System.Collections;
using System;
using P31.ObjectPool;


public class BaseSharkScript : MonoBehaviour {

    /// <summary>
    /// Raised from setDamage once per death, when health first reaches zero or below while the
    /// enemy is still alive.
    /// </summary>
    public static event Action OnEnemyKilled;

    bool        firstTime = true;
    float offsetForShake = -1.0f;

    public bool                 isBoss;
    public SnakeAnimator        anim;

    public ParticleEmitter      particles             = null;

    const float BOSS_DEATH_DELAY = 2.0f;

    /// <summary>
    /// Full health from the latest onSpawn; setHealthBar divides current health by it to get the
    /// bar fraction.
    /// </summary>
    float MAX_HEALTH;

    GameObject                  target;

    float                       health                      ;
    const float                 speed                       = 5.0f;

    Bullet                      hitBullet;

    PlayerScript                playerScript;
    Transform                   targetTransform;

    public float                recycleDelay;

    public AudioSource          deathSound;

    HudScript                   hud;
    MouseLook                   MouseScript; 

    /// <summary>
    /// Position captured in onSpawn; resetEnemySettings moves the enemy back here.
    /// </summary>
    Vector3                     spawnPosition;

    public  HealthScript        healthScript;

    public AudioSource          flyBySound;

    /// <summary>
    /// False until onSpawn, and false again from the moment of death, so the death branch in
    /// setDamage and the bar update in setHealthBar can't run twice in one life.
    /// </summary>
    bool                        isAlive                     = false;

    public DragonMovement       movement;

    public BoxCollider          bodyCollider;

    public BoxCollider          headCollider;

	public GameObject			targetSprite;

    public GameObject FinsModel;
    public GameObject NoFinsModel; 

    public AudioSource biteSound;

    public AudioSource swimSound;

    public bool canFire;

    public GameObject FireEffect;

    public GameObject spitPoint;

    public AudioSource spitSound;

    public AudioSource[] roarSound;

    EnemySpawnManager spawnManager;

    void Start()
    {
	}

    public void playBiteSound()
    {
        Methods.playSound(biteSound);
    }

    /// <summary>
    /// Changes current health only. MAX_HEALTH keeps its value from the last onSpawn, so the next
    /// bar fraction is pVal divided by that value.
    /// </summary>
    public void setTutorialHealth(float pVal)
    {
        health = pVal;
    }

    /// <summary>
    /// Runs on every reuse from the pool and resets the health, isAlive and collider state that the
    /// previous death changed. canFire is pushed to the movement and the animator only for
    /// kill-shot spawns; on other spawns they keep their earlier value.
    /// </summary>
    public void onSpawn(float pHealth, bool isKillShot)
    {
         Debug.Log ("CanFire"+ canFire);
        FireEffect.SetActive(false);
        if (isKillShot)
        {
            if (canFire)
            {
                movement.canFire = true;
                gameObject.GetComponent<SnakeAnimator>().canFire = true;
            }
            else if (!canFire)
            {
                gameObject.GetComponent<SnakeAnimator>().canFire = false;
                movement.canFire = false;
            }
            
        }
        
         gameObject.GetComponent<SnakeAnimator>().enabled = true;
                 

         Debug.Log ("isModelwithFins"+ canFire);
        // The tag goes back to enemy here because playDeathAnimation sets it to dead.
        gameObject.tag = "enemy";
        Constants.totalSpawn++;
        Methods.playSound(swimSound);

        // The player lookup runs only once and stays cached across reuses of this pooled object.
        if (target == null)
        {
            target=          GameObject.FindGameObjectWithTag("Player");
            playerScript    = target.GetComponent<PlayerScript>();
            
        }

        // Both values come from pHealth, so the bar restarts at a fraction of 1. For example,
        // pHealth 200 followed by 50 damage shows 0.75.
        MAX_HEALTH = health = pHealth;
        isAlive = true;
        bodyCollider.enabled = true;
       

        // The head collider starts each life disabled; the null check allows prefabs without one.
        if (headCollider != null)
            headCollider.enabled = false;

        hud = GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();

        MouseScript = GameObject.FindWithTag("MainCamera").GetComponent<MouseLook>();
        spawnPosition = transform.position;
       

        // Bosses are not moved here; BossSharkScript starts them through its AI after calling
        // onSpawn.
        if (!isBoss)
            movement.startMovement(isKillShot);

      
    }

    public PlayerScript getPlayer()
    {
        return playerScript;
    }

    void playFlyBySound()
    {
        Methods.playSound(flyBySound);
    }

    void OnTriggerEnter(Collider collider)
    {
        
        // Any collider whose name contains bound sends the enemy back to its spawn point and
        // restarts its movement.
        if(collider.name.Contains("bound"))
        {
           
            resetEnemySettings();
             Debug.Log ("******************* JJJJJJJJJJJJJJ ******************");
            
        }
        
        // The missile flag is cleared first because setDamage ignores all damage while it is set.
        if (collider.name.Equals("P_Explosion"))
        {
            Constants.isTutorialMissileShot = false;
            Debug.Log ("LaserDamage======="+Constants.LASER_DAMAGE);
            setDamage(Constants.LASER_DAMAGE);
        }

        else if (collider.name.Equals("A_Explosion"))
        {
            Debug.Log ("AirStrikeDamage======="+Constants.AIRSTRIKE_DAMAGE);
            // The air strike also shows the fire effect, which onSpawn hides again on the next
            // spawn.
            FireEffect.SetActive(true);
            setDamage(Constants.AIRSTRIKE_DAMAGE);
        }

    }

    public void resetEnemySettings()
    {
         transform.position = spawnPosition;
        // Movement coroutines are stopped first so the restart doesn't leave two loops moving the
        // enemy. The restart is always a normal, non-kill-shot run.
        movement.StopAllCoroutines();
        movement.startMovement(false);
    }

    private IEnumerator setFireOff()
    {
        yield return new WaitForSeconds(4.0f);
        FireEffect.SetActive(false);
    }

    public  void setDamage(float damage)
    {
       

        // While either tutorial flag is set, the enemy ignores damage entirely and its health
        // doesn't change.
        if (Constants.isTutorialKillShot)
            return;
        
        if (Constants.isTutorialMissileShot)
            return;

        health          -= damage;
        // Called before the death check so the bar shows the final drop; once the enemy is dead,
        // setHealthBar returns at once.
        setHealthBar();
        
        // The isAlive test makes this branch run once per life, even if hits keep arriving after
        // health is already negative.
        if (health <= 0.0f && isAlive)
        {
            healthScript.enabled                            = false;
            LMC.g_enemyUnitsRemaining--;
            
            if (OnEnemyKilled != null)
            {
                OnEnemyKilled();
            }

            bodyCollider.enabled = false;
            isAlive = false;

            GetComponent<Collider>().enabled = false;

              playDeathAnimation();

            Constants.isSomeoneattacking = false;

            // The coroutine is started by name and waits recycleDelay before returning the enemy
            // to the pool.
            StartCoroutine("recycleSelf");
        }
    }

    public bool sharkAlive()
    {
        return isAlive;
    }

    private void setHealthBar()
    {
        // Returning while dead keeps the bar hidden after setDamage disables healthScript at
        // death.
        if(!isAlive)
            return;
        healthScript.enabled = true;
        // Passes the remaining share of health; for example, health 30 with MAX_HEALTH 120 gives
        // 0.25.
        healthScript.setHealth(health / MAX_HEALTH);
    }

    IEnumerator recycleSelf()
    {
        // WaitForSeconds counts scaled time, so slow motion lengthens this wait.
        yield return new WaitForSeconds(recycleDelay);

        Debug.Log ("RECYCLED_________=======");

        // The level ends only when the last boss has been recycled, after a further
        // BOSS_DEATH_DELAY. spawnManager is stored so the delayed call can reach it. Only a boss
        // counts against TOTAL_BOSSES.
        if (Constants.isBossShark && isBoss)
        {
            Constants.TOTAL_BOSSES--;
            spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
            if (Constants.TOTAL_BOSSES == 0)
            {
                Constants.isBossShark = false;
                Invoke("delayLevelComplete",BOSS_DEATH_DELAY);
            }
            ObjectPoolExtensions.Recycle<BaseSharkScript>(this);
        }
        else
        {
            ObjectPoolExtensions.Recycle<BaseSharkScript>(this);
        }
    }

    /// <summary>
    /// Runs BOSS_DEATH_DELAY seconds after the last boss is recycled, using the spawnManager found
    /// in recycleSelf.
    /// </summary>
    void delayLevelComplete()
    {
        spawnManager.tutorialLevelComplete();
    }

    public void instantRecycle()
    {
        // Restores normal speed first, since the kill-shot sequence can leave Time.timeScale at
        // 0.1.
        Time.timeScale = 1.0f;
        ObjectPoolExtensions.Recycle<BaseSharkScript>(this);    
    }

    public virtual void playDeathAnimation()
    {
        // The exact 0.1 comparison matches the slow-motion value used by the kill-shot sequence;
        // any other time scale is left unchanged.
        if(movement!=null && movement.IsKillShot)
        {
            if (Time.timeScale == 0.1f)
            {
                Time.timeScale = 1.0f;
                Debug.Log ("Scale set back");
            }
        }

        Methods.stopSound(swimSound);
        Vector3 p = transform.position;
        // Target for the sink: 10 units down and 3 forward on z. It is used only when the enemy
        // dies in the middle of its attack animation.
        Vector3 newP = new Vector3(p.x, p.y - 10.0f, p.z+3.0f);
        if(movement!= null)
            movement.stopMovement();

        if (anim.getCurrentAnim() == SnakeAnimator.AnimState.ATTACK)
        {
            LeanTween.move(gameObject, newP, 1.0f);
        }

        anim.playAnimation(SnakeAnimator.AnimState.DEATH, false);
        // The blood effect is placed at the enemy's x and z but at a fixed height of 6.5.
        Vector3 newP1 = new Vector3(transform.position.x, 6.5f, transform.position.z);
        PoolHandler.Instance.animateBloodEffect(newP1);

		// Stops the ping-pong pulse that enableHeadcollider starts, and resets the scale the tween
		// left part-way.
		LeanTween.cancel (targetSprite);
		targetSprite.SetActive(false);
        targetSprite.transform.localScale = Vector3.one;

        MouseScript.SlowThenStopGuns();
        // Tagging the object as dead separates it from live enemies, which onSpawn tags as enemy.
        gameObject.tag = "dead";
        Methods.playSound(deathSound);

        // The switch reads the count after it has been raised, and only exact matches unlock: a
        // count of 5 unlocks the five-kill achievement, while 6 unlocks nothing.
        PreferenceManager.upgradeKillShots(1);

        int kills =  PreferenceManager.getKillShots();

        switch(kills)
        {
            case 1:

                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_first_kill);
            break;

            case 5:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_5_kills);
            break;

            case 10:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_10_kills);
            break;

            case 50:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_50_kills);
            break;
        }
             
    }

    /// <summary>
    /// Empty in this class; subclasses override OnStartingFire.
    /// </summary>
    public virtual void OnStartingFire()
    {
    
    }

    public virtual void OnGunFired()
    {

    }

    /// <summary>
    /// Only shows the target sprite and pulses it between its current size and 1.2 in a ping-pong
    /// loop; headCollider is not touched. Estimated time keeps the pulse at its normal pace while
    /// Time.timeScale is lowered.
    /// </summary>
    public void enableHeadcollider()
    {
        targetSprite.SetActive(true);
        LeanTween.scale(targetSprite, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setLoopPingPong().setUseEstimatedTime(true);

    }
    
    /// <summary>
    /// Faces the player but keeps only the yaw, so the enemy never tilts up or down.
    /// </summary>
    public void lookAtPlayer()
    {
        transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.position);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }


    public GameObject getTarget()
    {
        return target;
    }

   

}
