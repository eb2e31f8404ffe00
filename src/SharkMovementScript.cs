/*
 * Moves one shark toward the player and drives its attacks. startMovement resets the per-life
 * state and picks the movement type, with a kill shot overriding the configured one. It then
 * schedules or starts the rise to a fixed height and launches one coroutine by name. Each
 * coroutine loops once per frame, measuring distance to the player and dealing damage through
 * PlayerScript. The boss path is a state machine in bossHitCases whose later steps run as chained
 * tween callbacks and Invoke timers, until resetShark returns it to step 0.
 */
using UnityEngine;
using System.Collections;


public class SharkMovementScript : MonoBehaviour
{
    /// <summary>
    /// Absolute heights for the rise tweens: normal swimmers rise to y 50 and kill-shot sharks to y
    /// 5.2, both over RISE_TWEEN_TIME seconds.
    /// </summary>
    public const float RISE_POINT_NORMAL        = 50.0f;
    public const float RISE_POINT_KILLSHOT      = 5.2f;
    public const float RISE_TWEEN_TIME          = 1.5f;
    /// <summary>
    /// Range for the random delay before a normal rise; Random.Range with floats can return either
    /// end of the range.
    /// </summary>
    public const float RISE_START_MIN           = 0.5f;
    public const float RISE_START_MAX           = 2.0f;

    float rise_delay ;

    public OpenMouthUpperJaw                    upperJaw;
    public OpenMouthLowerJaw                    lowerJaw;
    public GameObject                           head;

    public GameObject                           crocModel;

    GameObject                                  player;
    PlayerScript                                playerScript;

    public BaseSharkScript                      baseShark;

    public enum MovementType
    {
        Straight        = 0,
        Wave            = 1,
        Circle          = 2,
        LeftRight       = 3,
        KillShot        = 4,
        Boss            = 5
    }

    public MovementType                         Movement;

    Transform                                   center;

    float                                       currentDistance;
    /// <summary>
    /// Sideways offset for waveCoroutine, counting down from 0.5; mul holds its sign.
    /// </summary>
    float                                       wave                        = 0.5f;

    public float                                movementSpeed;
    public float                                hitDamage;
    public float                                hitDistance;
    public float                                returnDistnace;
    public float                                circlStopDistance;
    public float                                circleSpeed;
    public float                                jumpAtDistance;
    public float                                killDistance;


    float                                       fTime;
    bool                                        hasHit;

    float                                       startTime;

    float                                       attackAnimDelay1Front       = 0.8f;
    float                                       attackAnimDelay2Front       = 0.5f;
    float                                       attackAnimDelay3Front       = 0.5f;

    float                                       attackAnimDelay1Back        = 1.25f;
    float                                       attackAnimDelay2Back        = 0.5f;
    float                                       attackAnimDelay3Back        = 0.5f;

    Vector3                                     basePosition;
    bool                                        hasJumped;

    bool                                        isMoving;
    /// <summary>
    /// Sign applied to forward motion in straightCoroutine: 1 approaches along the heading, and -1
    /// backs away without turning.
    /// </summary>
    float                                       backsign                    = 1.0f;
    float                                       mul                         = 1.0f      ;
    /// <summary>
    /// Inspector values saved in Awake, so startMovement can undo the speed changes from hits and
    /// the kill-shot override of Movement.
    /// </summary>
    float                                       baseSpeed;
    MovementType                                baseMovement;


    public BossSharkScript bossScript;

    Vector3                             startPos;

    public float attackDelay;

    public bool canSpit;

    /// <summary>
    /// In boss step 2, the dive starts once the player is within this distance.
    /// </summary>
    float diveDistance = 30.0f;


    public float killshotDelay;

    float currentDelayFront;
    float currentDelayBack;

    bool killShot=false;
    bool stopBoss=false;

    /// <summary>
    /// Current step of the boss cycle in bossHitCases: 0 charges and bites, 1 turns after
    /// retreating, 2 dives under the ship, and 3 waits for resetShark.
    /// </summary>
    int bossAttackCount=0;

    bool hasBossJumped;

    float upDownTime = 1.2f;

    float yBeforeJump;
    /// <summary>
    /// Absolute y that the boss jumps to in sharkUp; upDownTime is the duration of each half of the
    /// jump.
    /// </summary>
    float upDistance = 1.0f;

    bool isUnderShip;

    public bool IsKillShot
    {
        get
        {
            return killShot;
        }

    }

    /// <summary>
    /// Tilt in degrees for the jump: the nose goes to -5 on the way up, then to +5.
    /// </summary>
    float angleChange = 5.0f;

    bool hasDived;

    bool isHitLogicPaused;

    void Awake()
    {
        player          = Methods.getPlayer();
        playerScript    = player.GetComponent<PlayerScript>();
        center = player.transform;
        baseSpeed      = movementSpeed;
        baseMovement    = Movement;
    }



    void Update()
    {
    }

    void rise()
    {
        LeanTween.moveY(gameObject, RISE_POINT_NORMAL, RISE_TWEEN_TIME);
    }

    void riseKillshot()
    {
        LeanTween.moveY(gameObject, RISE_POINT_KILLSHOT, RISE_TWEEN_TIME);
    }

    /// <summary>
    /// Picks the wait before damage (front) and after it (back) from the animator's attack type.
    /// Attack1 uses 0.5 and 0.5 normally, and 0.8 and 1.25 for kill shots. An attack type outside
    /// these three cases keeps the previous delays.
    /// </summary>
    private void setDelays()
    {
        switch (baseShark.anim.attackType)
        {
            case SnakeAnimator.AttackType.Attack1:
                if (!IsKillShot)
                {
                    currentDelayFront = 0.5f;
                    currentDelayBack = 0.5f;

                }
                    
                    
                else
                {
                    currentDelayFront = attackAnimDelay1Front;
                    currentDelayBack = attackAnimDelay1Back;
                }
                    
                break;
            case SnakeAnimator.AttackType.Attack2:
                currentDelayFront = attackAnimDelay2Front;
                currentDelayBack = attackAnimDelay2Back;
                break;
            case SnakeAnimator.AttackType.Attack3:
                currentDelayFront = attackAnimDelay3Front;
                currentDelayBack = attackAnimDelay3Back;
                break;
        }
    }

    /// <summary>
    /// Can be called again on a reused shark. It clears the hit, jump, dive and boss flags,
    /// restores the speed and cancels leftover tweens before choosing a path.
    /// </summary>
    public void startMovement(bool ksParam)
    {
        killShot    = ksParam;

        hasHit      = false;
        hasJumped   = false;
        startTime   = Time.time;
        basePosition = transform.position;
        startPos = transform.position;
        LeanTween.cancel(gameObject);

        backsign = 1.0f;
        movementSpeed = baseSpeed;
        // A boss stopped mid-attack starts its attack cycle again from step 0.
        bossAttackCount = 0;
        hasDived = false;
        stopBoss = false;
        isUnderShip = false;
        setDelays();

        // Kill shots rise at once to the low height. Other sharks rise after a random delay
        // between 0.5 and 2 seconds, for example 1.3 seconds, through Invoke.
        if (killShot)
        {
            Movement = MovementType.KillShot;
            riseKillshot();
        }
        else
        {
            Movement = baseMovement;
            rise_delay = Random.Range(RISE_START_MIN, RISE_START_MAX);
            Invoke("rise", rise_delay);
        }

        baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);

        // LeftRight matches no case, so no movement coroutine runs for it.
        switch (Movement)
        {
            case MovementType.Straight:
    
                StartCoroutine("straightCoroutine");

                break;
            case MovementType.Wave:
                StartCoroutine("waveCoroutine");
                break;
            case MovementType.Circle:
                StartCoroutine("circleRoutine");
                break;
            case MovementType.KillShot:
                StartCoroutine("killShotCoroutine");
                break;
            case MovementType.Boss:
                StartCoroutine("BossCoroutine");
                break;
        }
    }

    // MOVEMENT CORUTINES
    IEnumerator straightCoroutine()
    {
        

        // Faces the player once; after that the shark only slides along this heading, forward or
        // back according to backsign.
        customLookAt();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();
            // Playing SWIM every frame doesn't cut the attack short, because the loop is suspended
            // in the waits below while an attack plays.
            baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);

            if (!hasHit)
            {
                if (currentDistance <= hitDistance)

                {
                    if (baseShark.sharkAlive())
                    {
                        baseShark.anim.playAnimation(SnakeAnimator.AnimState.ATTACK, false);
                        // Damage lands after the front delay, timed against the attack animation;
                        // when canSpit is set, a spit projectile goes out first with a 0.1 second
                        // gap.
                        yield return new WaitForSeconds(currentDelayFront);
                        if (canSpit)
                        {
                            PoolHandler.Instance.spit(baseShark.spitPoint.transform.position, baseShark.getPlayer().transform.position, false);
                            Methods.playSound(baseShark.spitSound);
                            yield return new WaitForSeconds(0.1f);
                        }
                        
                        playerScript.setDamage(hitDamage, false);

                        // Retreats at 40% of base speed by reversing backsign; with baseSpeed 10
                        // it backs off at 4 units per second.
                        movementSpeed = baseSpeed * 0.4f;
                        backsign *= -1.0f;
                        hasHit = true;
                        yield return new WaitForSeconds(currentDelayBack);
                        baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);
                    }
                }
            }
            else
            {

                // Past returnDistnace it pauses for attackDelay, then approaches again at 80% of
                // base speed (8 for baseSpeed 10). The speed stays at 80% until the next
                // startMovement.
                if (currentDistance >= returnDistnace)
                {
                    yield return new WaitForSeconds(attackDelay);
                    baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);
                    movementSpeed = baseSpeed * 0.8f;
                    backsign *= -1.0f;
                    hasHit = false;
                }
             }
 
            // The step scales with deltaTime, so it doesn't depend on frame rate and slows down
            // when Time.timeScale is lowered.
            transform.position      += transform.forward * movementSpeed * Time.deltaTime * backsign;
            yield return Methods._sync(this);
        }

    }

    IEnumerator waveCoroutine()
    {
        customLookAt();
        while (true)
        {   
            yield return new WaitForEndOfFrame();
            calculateDistance();
            hitLogic();
            // The offset is added to the world x of the heading, not to the shark's local right.
            // With wave 0.5 and mul 1 the step leans 0.5 toward +x, shrinking to 0 over half a
            // second before it switches sides.
            Vector3 fwd = new Vector3(transform.forward.x +   mul*(wave) , transform.forward.y, transform.forward.z);
            transform.position              += fwd * movementSpeed * Time.deltaTime;
            wave                            -= Time.deltaTime;

            if(wave <= 0)
            {
                wave = 0.5f;
                mul = -mul;
            }

            yield return Methods._sync(this);
        }

    }

    IEnumerator circleRoutine()
    {
        customLookAt();
        calculateDistance();

        // If the shark starts inside circlStopDistance, this loop is skipped and circling begins
        // at once.
        while (currentDistance > circlStopDistance)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();
            transform.position          += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }

        customLookAt();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Orbits the player at circleSpeed degrees per second around the downward axis.
            transform.RotateAround(player.transform.position, Vector3.down, circleSpeed * Time.deltaTime);
            // The heading comes from the angle of the shark's world position around the world
            // origin, not around the player.
            float rotationAngle = Mathf.Atan2(transform.position.z, transform.position.x) * Mathf.Rad2Deg;
            transform.localEulerAngles = new Vector3(0, -rotationAngle, 0);
            yield return Methods._sync(this);
        }

    }


    #region KillShot

    IEnumerator killShotCoroutine()
    {
        customLookAt();
        // Swims straight until within jumpAtDistance, then plays the kill-shot sequence once;
        // hasJumped ends the loop after one more forward step.
        while (!hasJumped)
        {
            yield return new WaitForEndOfFrame();
           
            calculateDistance();

            if (currentDistance <= jumpAtDistance)
            {
                Methods.stopSound(baseShark.swimSound);
                Debug.Log("stop distance : " + currentDistance);
                // Clearing the tutorial flag lets setDamage hurt the shark from this point on.
                Constants.isTutorialKillShot = false;

                baseShark.enableHeadcollider();
                baseShark.anim.changekillshotspeed();
                baseShark.anim.playAnimation(SnakeAnimator.AnimState.KILLSHOTATTACK, false);

               
                // This wait runs at normal speed; the slow motion starts after it.
                yield return new WaitForSeconds(0.6f);

                Debug.Log ("Set slow mo");
                Time.timeScale = 0.1f;
                // WaitForSeconds counts scaled time, so at scale 0.1 a wait of killshotDelay × 0.1
                // lasts killshotDelay real seconds. For example, killshotDelay 3 gives 0.3 game
                // seconds, which is about 3 real seconds.
                yield return new WaitForSeconds(killshotDelay * 0.1f);
                stopAnimation();
                hasJumped = true;

            }
            transform.position              += transform.forward * movementSpeed * Time.deltaTime;
            yield return Methods._sync(this);
        }

    }

    void stopAnimation()
    {
        

        // Only a shark that is still alive bites: the player takes 5000 damage and time returns to
        // normal. If the shark was killed during the slow window, this does nothing and leaves the
        // time scale to the death sequence.
        if (baseShark.sharkAlive())
        {
            playerScript.setDamage(5000, true);
            baseShark.playBiteSound();
            Time.timeScale = 1.0f;


        }

    

    }

    void startSlowMo()
    {
        
    }
    #endregion


    // UTILS

    void hitLogic()
    {
        // Used by waveCoroutine. The first approach within hitDistance deals hitDamage and turns
        // the shark 180 degrees to swim away. Once past returnDistnace it turns back and can hit
        // again. Each turn also zeroes pitch and roll.
        if (!hasHit)
        {
            if (currentDistance <= hitDistance)

            {
                if (baseShark.sharkAlive())
                {
                    playerScript.setDamage(hitDamage, false);
                    seeBack();
                    hasHit = true;
                }
            }
        }
        else
        {

            if (currentDistance >= returnDistnace)
            {

                seeBack();
                hasHit = false;
            }
        }
    }

    void bossHitCases()
    {
        switch (bossAttackCount)
        {
            case 0:
                // Step 0: the first bite within hitDistance damages the player, drops the boss to
                // y -7 over half a second and turns it away.
                if (!hasHit && currentDistance <= hitDistance)
                {
                    if (baseShark.sharkAlive())
                    {
                        playerScript.setDamage(hitDamage, false);
                        hasHit = true;
                        LeanTween.moveY(gameObject, -7.0f, 0.5f);
                        simpleBossSeeBack();
                        bossAttackCount++;
                    }
                    
                }
                break;
            case 1:
                // Step 1: at 0.8 × returnDistnace, for example 16 when returnDistnace is 20, the
                // boss turns 120 degrees rather than 180 and jumps 2.5 seconds later through
                // sharkUp.
                if (hasHit && currentDistance >= returnDistnace*0.8f)
                {
                    simpleBossSeeBackLookAt();
                    hasHit = false;
                    Invoke("sharkUp",2.5f);
                    bossAttackCount++;
                }
                break;
            case 2:
                if (!hasHit && currentDistance <= diveDistance)
                {
                    // A dead boss returns here without advancing, so the dive never starts.
                    if (!baseShark.sharkAlive())
                        return;
                    if (!hasDived)
                    {
                        hasDived = true;
                        diveInWater();
                        // stopBoss halts the forward motion in BossCoroutine while the dive tweens
                        // run.
                        stopBoss = true;
                        if (!isUnderShip)
                        {
                            isUnderShip = true;
                            Debug.Log ("Go under ship");
                            // Slides 1 unit back on z over 2 seconds, then underShip starts the
                            // hold; after a 3 second delay, x moves to 2.3.
                            LeanTween.moveZ(gameObject, transform.position.z - 1.0f, 2.0f).setOnComplete(()=>underShip());
                            LeanTween.moveX(gameObject, 2.3f,1.0f).setDelay(3.0f);
                        }
                        
                       
                        
                    }

                    // Advances to step 3, which does nothing until resetShark sets the step back
                    // to 0.
                    bossAttackCount++;

                }
                break;

            case 3:
                break;
        }
    }

    void goLeft()
    {
        LeanTween.rotateY(gameObject, -180.0f, 1.0f).setOnComplete(
            ()=>tweenLookAtPlayer());
    }

    void tweenLookAtPlayer()
    {
         iTween.LookTo(gameObject, player.transform.position,1.0f);
    }

    void underShip()
    {
        // Rolls the boss and shakes the player's rotation for 7 seconds. It deals hitDamage / 4
        // every 2 seconds starting now, until finishAttack cancels the damage at 6 seconds. With
        // hitDamage 40, each tick deals 10.
        LeanTween.rotateX(gameObject, 270.0f, 1.0f);
        LeanTween.rotateY(gameObject, 270.0f, 1.0f);
        iTween.ShakeRotation(player.gameObject,new Vector3(2.0f,2.0f,2.0f),7.0f);
        Invoke("finishAttack",6.0f);
        InvokeRepeating("setPlayerContinuousDamage",0.0f,2.0f);
    }


    void setPlayerContinuousDamage()
    {
        playerScript.setDamage(hitDamage/4.0f, false);
    }

    void finishAttack()
    {
        CancelInvoke("setPlayerContinuousDamage");
        // Sinks to y -20; two seconds after that, resetShark brings the boss back.
        LeanTween.moveY(gameObject, -20.0f, 2.0f).setOnComplete(()=>OnFinishAttack());
    }

    void OnFinishAttack()
    {
        Invoke("resetShark", 2.0f);
    }

    void resetShark()
    {
        
        isHitLogicPaused = true;
            
        var y = startPos.y;

        // Reappears below the water at the start x and z, faces the player and rises back to its
        // starting height. Clearing the flags and the step restarts the boss cycle at step 0.
        transform.position = new Vector3(startPos.x, -10.0f, startPos.z);
        
        customLookAt();
        LeanTween.moveY(gameObject, y, RISE_TWEEN_TIME);
        bossAttackCount = 0;
        hasDived = false;
        stopBoss = false;
        isUnderShip = false;
        hasHit = false;
    }


    void diveInWater()
    {
        // Remembers the height before the dive, then sinks 4 units below it over 2 seconds.
        yBeforeJump = transform.position.y;
        LeanTween.moveY(gameObject, yBeforeJump - 4.0f, 2.0f);
    }


    void sharkUp()
    {
        // Stores the height and pitch so that onUpComplete and onRotateDownComplete can restore
        // them after the jump.
        yPos = transform.position.y;
        baseRx = transform.eulerAngles.x;
        Debug.Log("Before jump angle : " + baseRx);
        LeanTween.moveY(gameObject, upDistance, upDownTime).setOnComplete(()=>onUpComplete()).setEase(LeanTweenType.easeOutBack);
        LeanTween.rotateX(gameObject, -angleChange, upDownTime/2.0f).setOnComplete(()=>onRotateUpComplete());

        Invoke("onRotateUpComplete", 1.2f);
    }

    void onRotateUpComplete()
    {
       
        LeanTween.rotateX(gameObject, angleChange, upDownTime).setEase(LeanTweenType.easeOutBack).setOnComplete(()=>onRotateDownComplete());
    }

    void onRotateDownComplete()
    {
        
        Vector3 euler = transform.eulerAngles;
         // Restores the pitch saved in sharkUp, keeping the current yaw and roll.
         transform.eulerAngles  = new Vector3(baseRx, euler.y, euler.z);
    }

    void onUpComplete()
    {
         LeanTween.moveY(gameObject, yPos, upDownTime).setEase(LeanTweenType.easeInOutCirc).setOnComplete(()=>onDownComplete());
    }
    float yPos;
    float baseRx;
    void onDownComplete()
    {
         // After landing, the boss faces the player again, which undoes the 120 degree turn from
         // step 1.
         customLookAt();   
    }

    void simpleBossSeeBack()
    {
          Vector3 euler =  transform.eulerAngles;
     
         // Turns away by 180 degrees around y over one second.
         LeanTween.rotateY(gameObject,euler.y-180.0f, 1.0f).setOnComplete(()=>simpleSeeComplete());
    }

    void simpleSeeComplete()
    {
    }

   
     void simpleBossSeeBackLookAt()
    {
          Vector3 euler =  transform.eulerAngles;
     
         LeanTween.rotateY(gameObject,euler.y+120.0f, 1.0f).setOnComplete(()=>simpleSeeLookAtComplete());
    }

    void simpleSeeLookAtComplete()
    {
    }

    IEnumerator SetAnimation()
    {
        yield return new WaitForSeconds(3.0f);
        baseShark.anim.playAnimation(SnakeAnimator.AnimState.SWIM, true);
    }

     IEnumerator BossCoroutine()
    {
        customLookAt();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            calculateDistance();
            // Each frame runs the current boss step, then moves forward unless stopBoss holds the
            // boss still during the dive.
            if (!stopBoss)
            {
                bossHitCases();
                transform.position += transform.forward * movementSpeed * Time.deltaTime;
            }

            yield return Methods._sync(this);
        }
    }


    void calculateDistance()
    {
        // Full 3D distance, so the height difference from rising or diving counts toward every
        // threshold.
        currentDistance = Vector3.Distance(player.transform.position, transform.position);
    }

    void customLookAt()
    {
        // Looks at the player, then keeps only the yaw so the shark stays level.
        transform.LookAt(player.transform.position);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    void seeBack()
    {
        Vector3 euler =  transform.eulerAngles;
        // Turns 180 degrees and levels the shark by zeroing pitch and roll.
        transform.eulerAngles = new Vector3(0,  euler.y-180.0f, 0);
    }

    public void stopMovement()
    {
        // Stops the animator's anim component along with the running coroutines.
        baseShark.anim.anim.Stop();
        StopAllCoroutines();

        // CancelInvoke with no argument stops every pending Invoke on this component, including
        // rise and the boss timers. The tweens stop too: the dive's end would start underShip.
        CancelInvoke();
        LeanTween.cancel(gameObject);

 
    }



}
