/*
 * Aims the player's weapon from touch drags and fires it at enemies. OnDrag turns drag deltas into
 * clamped yaw and pitch, and Update casts a ray along the view each frame, calling OnTap when it
 * hits an "enemy" tagged object while canFire is set. OnTap spends a bullet, damages the enemy,
 * spawns fire and blood effects and starts enableFire, which waits FIRE_RATE before allowing the
 * next shot. Once the magazine is empty, the drawNow, reloadBullets and reloadEffectRoutine
 * coroutines run together. The shared static Constants.Bullet_Fired counts shots against
 * AirGunCapacity, and updateGun resets it whenever a gun is selected.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    #region constants
    //DISBALE BLOODSPLAT TIME IS CONSTANT TIME ALSO ..we ll keep it the same as that of blood splat disable time
    private const float BLOODSPLAT_DISABLE_TIME = 0.2F;

    #endregion constants

    #region public properties
    /// <summary>
    /// Only MouseXAndY is acted on; OnDrag ignores drags for the other values.
    /// </summary>
    public RotationAxes axes = RotationAxes.MouseXAndY;
    /// <summary>
    /// Accumulated pitch in degrees, kept within [-20, 60] by the two clamps in OnDrag and zeroed
    /// by resetRotations.
    /// </summary>
    private float rotationY = 0F;
    public Bullet bulletPrefab;

    private bool isDown = false;
    /// <summary>
    /// Gate for a single shot: OnTap clears it and enableFire sets it again after the fire delay.
    /// It starts false, so nothing fires until enableFireControl or enableFire sets it.
    /// </summary>
    private bool canFire;
    private bool HitYes = false;

    public GameObject Player;
    public Canon Gun;
    private float FIRE_RATE;

    private int mGrenadeLauncherReLoadingTime;
    private int mGrenadeLauncherTotalDelay;
    private FingerGestures.SwipeDirection direction;
    private float rotationX;
    #endregion public properties
    private float tempX;
    private float tempY;
    private Animator Left;
    private Animator Right;
    public GameObject Gun1;
    public GameObject Gun2;
    public GameObject Gun3;
    public GameObject Gun4;
    public GameObject Gun5;
    public GameObject Gun6;
    public GameObject Gun7;
    public GameObject Gun8;

    public Animator Gun1Left;
    public Animator Gun1Right;
    public Animator Gun2Left;
    public Animator Gun2Right;
    public Animator Gun3Left;
    public Animator Gun3Right;
    public Animator Gun4Left;
    public Animator Gun4Right;
    public Animator Gun5Left;
    public Animator Gun5Right;
    public Animator Gun6Left;
    public Animator Gun6Right;
    public Animator Gun7Left;
    public Animator Gun7Right;
    public Animator Gun8Left;
    public Animator Gun8Right;
    /// <summary>
    /// Filled by the raycast in Update and read by OnTap for the blood splat position, so OnTap
    /// assumes Update's raycast ran just before it.
    /// </summary>
    RaycastHit hit;
    RaycastHit hit1;
    RaycastHit hit2;
    RaycastHit hit3;
    RaycastHit hit4;

    public Transform bulletCastPoint;
    public Transform bulletCastPointLeft;
    public Transform bulletCastPointRight;
    public Transform bulletCastPointUp;
    public Transform bulletCastPointDown;

    private float mBulletDamage;
    private GameObject MuzzleFlashLeft;
    private GameObject MuzzleFlashRight;
    public GameObject Gun1MuzzleLeft;
    public GameObject Gun1MuzzleRight;
    public GameObject Gun2MuzzleLeft;
    public GameObject Gun2MuzzleRight;
    public GameObject Gun3MuzzleLeft;
    public GameObject Gun3MuzzleRight;
    public GameObject Gun4MuzzleLeft;
    public GameObject Gun4MuzzleRight;
    public GameObject Gun5MuzzleLeft;
    public GameObject Gun5MuzzleRight;
    public GameObject Gun6MuzzleLeft;
    public GameObject Gun6MuzzleRight;
    public GameObject Gun7MuzzleLeft;
    public GameObject Gun7MuzzleRight;
    public GameObject Gun8MuzzleLeft;
    public GameObject Gun8MuzzleRight;
    public GameObject BloodSplat;

    public DragRecognizer drag;
    private bool isTouchOver = true;
    private bool SwitchMuzzle = true;

    /// <summary>
    /// Scale the active gun's muzzle flashes are reset to before each tween shrinks them to zero;
    /// MuzzleScale1 to MuzzleScale8 hold each gun's original scale.
    /// </summary>
    private Vector3 MuzzleScale;
    private Vector3 MuzzleScale1;
    private Vector3 MuzzleScale2;
    private Vector3 MuzzleScale3;
    private Vector3 MuzzleScale4;
    private Vector3 MuzzleScale5;
    private Vector3 MuzzleScale6;
    private Vector3 MuzzleScale7;
    private Vector3 MuzzleScale8;
    public bool isEnabled = true;
    /// <summary>
    /// Selected gun id, 1 to 8, taken from PreferenceManager in updateGun.
    /// </summary>
    int CurrentGun = 0;
    public bool isMovementDisabled = false;
    public AudioSource[] gunSounds;
    AudioSource cg1Sound;
    AudioSource cg2Sound;
    public AudioSource shellSound;
    private HudScript hud;
    float AirGunCapacity;
    float AirGunReloadtime;
    public Texture2D emptyProgressBar; // Empty progress bar
    public Texture2D fullProgressBar; // Full progress bar
    /// <summary>
    /// Number of bullet icons shown by drawNow, 0 to 5, and reset to 0 by updateGun and
    /// reloadBullets.
    /// </summary>
    private int Count = 0;
    private float progress;
    /// <summary>
    /// True while reloadBullets is waiting; OnTap checks it so a second reload is not started.
    /// </summary>
    private bool loading = false;
    public GameObject[] bullets;
    public LevelSwitchHandler LevelSwitcher;
    public GameObject Guns;
    public Texture FrontBlue;
    public Texture SideBlue;
    public Texture FrontGreen;
    public Texture SideGreen;
    public Texture FrontRed;
    public Texture SideRed;
    public Texture FrontViolet;
    public Texture SideViolet;
    public Texture FrontFire;
    public Texture SideFire;
    public GameObject MuzzleFront;
    public GameObject MuzzleSide;
    public GameObject MuzzleSide2;


    private bool isPressed;
    public tk2dSprite FireButton;
    Rect box2;
    Vector2 pos = new Vector2(20f, 40f);
    Vector2 size = new Vector2(96f, 96f);

    public GameObject reloadText;
    float b2width = 80f;
    float b2height = 40f;
    GameObject[] gos;
    AudioSource emptyGunSound;
    public Transform[] firePoints;
    /// <summary>
    /// Incremented on every shot and taken modulo 2, so shots alternate between firePoints[0] and
    /// firePoints[1].
    /// </summary>
    int firePtIndex = 0;

    int fireMaterialId = 1;
    private bool found = false;

    /// <summary>
    /// Degrees per unit of drag movement per second of frame time.
    /// </summary>
    public float sensitivity = 250f;
    public float minimumX = -360f;
    public float maximumX = 360f;
    /// <summary>
    /// Outer pitch clamp, applied before the narrower MinRotationY and maxRotationY clamp.
    /// </summary>
    public float minimumY = -60f;
    public float maximumY = 60f;
    public float MinRotationX = -120f;
    public float maxRotationX = 120f;
    public float MinRotationY = -20f;
    public float maxRotationY = 90f;
    public float smoothing = 3f;

    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }

    void Start()
    {
        // Rect centred on screen, 80 by 40 pixels.
        box2 = new Rect(Screen.width / 2 - b2width / 2, Screen.height / 2 - b2height / 2,
        b2width, b2height);

        Debug.Log("Gun Selected : " + PreferenceManager.getSelectedGun());
        LevelSwitcher.startMovement();
        hud = GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();

        // Pools are created for both the bullet prefab and its explosion before any shot can be
        // fired.
        ObjectPoolExtensions.CreatePool(bulletPrefab);
        ObjectPoolExtensions.CreatePool(bulletPrefab.explosionPrefab);

        setGunsFiringRate();

        // Make the rigid body not change rotation
        if (rigidbody)
            rigidbody.freezeRotation = true;

        // Gun 1 defaults, replaced by updateGun at the end of Start.
        Left = Gun1Left;
        Right = Gun1Right;
        AirGunCapacity = PreferenceManager.getGunCapacity(PreferenceManager.getSelectedGun());
        AirGunReloadtime = PreferenceManager.getAirGunReloadTime1();

        MuzzleFlashLeft = Gun1MuzzleLeft;
        MuzzleFlashRight = Gun1MuzzleRight;

        // Original local scales are captured here, before any muzzle tween has shrunk a flash to
        // zero, so animateMuzzle can restore full size each shot.
        MuzzleScale = MuzzleFlashLeft.transform.localScale;
        MuzzleScale1 = Gun1MuzzleLeft.transform.localScale;
        MuzzleScale2 = Gun2MuzzleLeft.transform.localScale;
        MuzzleScale3 = Gun3MuzzleLeft.transform.localScale;
        MuzzleScale4 = Gun4MuzzleLeft.transform.localScale;
        MuzzleScale5 = Gun5MuzzleLeft.transform.localScale;
        MuzzleScale6 = Gun6MuzzleLeft.transform.localScale;
        MuzzleScale7 = Gun7MuzzleLeft.transform.localScale;
        MuzzleScale8 = Gun8MuzzleLeft.transform.localScale;

        updateGun();
    }

    private void setAllGunsFalse()
    {
        Gun1.SetActive(false);
        Gun2.SetActive(false);
        Gun3.SetActive(false);
        Gun4.SetActive(false);
        Gun5.SetActive(false);
        Gun6.SetActive(false);
        Gun7.SetActive(false);
        Gun8.SetActive(false);
    }

    /// <summary>
    /// Activates only the selected gun and points the shared animators, muzzle flashes and sound at
    /// it. It also resets the shot and bullet-icon counters and reloads damage, fire rate and
    /// capacity. An id outside 1 to 8 leaves every gun inactive and keeps the previous animators
    /// and flashes.
    /// </summary>
    private void updateGun()
    {
        setAllGunsFalse();
        CurrentGun = PreferenceManager.getSelectedGun();
        fireMaterialId = CurrentGun;
        // A new gun starts with a full magazine.
        Constants.Bullet_Fired = 0;
        Count = 0;
        setSound(CurrentGun);

        switch (CurrentGun)
        {
            case 1:
                Gun1.SetActive(true);
                Left = Gun1Left;
                Right = Gun1Right;
                if (PreferenceManager.getLevelNumber() == 1)
                {
                    AirGunCapacity = 50f;
                }
                else
                    AirGunCapacity = PreferenceManager.getGunCapacity(1);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime1();
                MuzzleFlashLeft = Gun1MuzzleLeft;
                MuzzleFlashRight = Gun1MuzzleRight;
                MuzzleScale = MuzzleScale1;
                break;
            case 2:
                Gun2.SetActive(true);
                Left = Gun2Left;
                Right = Gun2Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(2);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime2();
                MuzzleFlashLeft = Gun2MuzzleLeft;
                MuzzleFlashRight = Gun2MuzzleRight;
                MuzzleScale = MuzzleScale2;
                break;
            case 3:
                Gun3.SetActive(true);
                Left = Gun3Left;
                Right = Gun3Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(3);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime3();
                MuzzleFlashLeft = Gun3MuzzleLeft;
                MuzzleFlashRight = Gun3MuzzleRight;
                MuzzleScale = MuzzleScale3;
                break;
            case 4:
                Gun4.SetActive(true);
                Left = Gun4Left;
                Right = Gun4Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(4);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime4();
                MuzzleFlashLeft = Gun4MuzzleLeft;
                MuzzleFlashRight = Gun4MuzzleRight;
                MuzzleScale = MuzzleScale4;
                break;

            case 5:
                Gun5.SetActive(true);
                Left = Gun5Left;
                Right = Gun5Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(5);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime5();
                MuzzleFlashLeft = Gun5MuzzleLeft;
                MuzzleFlashRight = Gun5MuzzleRight;
                MuzzleScale = MuzzleScale5;

                // Gun 5 to 8 hierarchies are expected to hold two groups under child 0, each with
                // a front renderer at index 0 and side renderers at 1 and 2.
                Gun5.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun5.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun5.transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                Gun5.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun5.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun5.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).renderer.material.mainTexture = SideFire;

                break;
            case 6:
                Gun6.SetActive(true);
                Left = Gun6Left;
                Right = Gun6Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(6);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime5();
                MuzzleFlashLeft = Gun6MuzzleLeft;
                MuzzleFlashRight = Gun6MuzzleRight;
                MuzzleScale = MuzzleScale6;

                Gun6.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun6.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun6.transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                Gun6.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun6.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun6.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                break;
            case 7:
                Gun7.SetActive(true);
                Left = Gun7Left;
                Right = Gun7Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(7);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime5();
                MuzzleFlashLeft = Gun7MuzzleLeft;
                MuzzleFlashRight = Gun7MuzzleRight;
                MuzzleScale = MuzzleScale7;

                Gun7.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun7.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun7.transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                Gun7.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun7.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun7.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                break;
            case 8:
                Gun8.SetActive(true);
                Left = Gun8Left;
                Right = Gun8Right;
                AirGunCapacity = PreferenceManager.getGunCapacity(8);
                AirGunReloadtime = PreferenceManager.getAirGunReloadTime5();
                MuzzleFlashLeft = Gun8MuzzleLeft;
                MuzzleFlashRight = Gun8MuzzleRight;
                MuzzleScale = MuzzleScale8;

                Gun8.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun8.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun8.transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                Gun8.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).renderer.material.mainTexture = FrontFire;
                Gun8.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).renderer.material.mainTexture = SideFire;
                Gun8.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).renderer.material.mainTexture = SideFire;
                break;
        }
        // Every gun's reload time ends as 1 second, whatever its case set above.
        AirGunReloadtime = 1f;

        mBulletDamage = PreferenceManager.getGunDamage(CurrentGun);
        setGunsFiringRate();
        // These final values decide capacity: 250 on level 1, otherwise the stored capacity of the
        // current gun, so level 1's 50 from case 1 does not last.
        if (PreferenceManager.getLevelNumber() == 1)
            AirGunCapacity = 250f;
        else
            AirGunCapacity = PreferenceManager.getGunCapacity(CurrentGun);
    }

    public void updateGunAndRate()
    {
        updateGun();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps drag events from reaching a disabled
    /// component; drag must be assigned before the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        drag.OnGesture += OnDrag;
    }

    private void OnDisable()
    {
        drag.OnGesture -= OnDrag;
    }

    //HERE THE LOGIC IS THAT AS SOON AS BULLETS ARE FIRED GUNS ANIMATION STARTS AND COROUTINE IS CALLED
    void Update()
    {
        // Pause and disabled movement block input while pressed; with the button up, press and
        // release are still tracked, but the guns do not fire.
        if (isPressed)
        {
            if (Methods.isPaused())
                return;

            if (isMovementDisabled)
                return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            isPressed = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isPressed = false;
            // Animator "State" values used here: 0 at rest, 1 and 2 set when firing. Releasing
            // with the barrels turning winds them down through 1 to 0.
            if (Left.GetInteger("State") != 0)
            {
                StartCoroutine(SlowBarrel());
                StartCoroutine(StopBarrel());
            }
        }
        // Firing is polled each frame rather than driven by taps: while canFire is true, whatever
        // the ray hits decides whether a shot goes off.
        if (canFire && !Methods.isPaused() && !isMovementDisabled)
        {
            // Ray of 500 units from bulletCastPoint along the camera's forward direction.
            if (Physics.Raycast(bulletCastPoint.position, transform.forward, out hit, 500))
            {
                if (hit.transform.tag.Equals("enemy"))
                {
                    OnTap(hit.transform.gameObject);
                }
            }
            else
            {
                // Looking away from any collider while the barrels are at state 2 winds them down.
                if (Left.GetInteger("State") == 2)
                {
                    StartCoroutine("SlowBarrel");
                    StartCoroutine("StopBarrel");
                }
            }

        }
    }

    /// <summary>
    /// From state 2 the animators go to 1 after 0.2 s and to 0 after 0.5 s; from any other state
    /// they go straight to 0 after 0.5 s.
    /// </summary>
    public void SlowThenStopGuns()
    {
        if (Left.GetInteger("State") == 2)
        {
            StartCoroutine("SlowBarrel");
            StartCoroutine("StopBarrel");
        }
        else
        {
            StartCoroutine("StopBarrel");
        }

    }

    //Set bool flag isPressed = true 
    public void onDown()
    {
        isPressed = true;
        // Swaps the fire button's sprite by its index in the sprite collection.
        FireButton.SetSprite(17);
    }

    //Set bool flag isPressed = false 
    public void onUp()
    {
        // Release is ignored until the first shot, which clears IsFirstTime in OnTap.
        if (Constants.IsFirstTime)
            return;

        FireButton.SetSprite(18);
        isTouchOver = true;
        isPressed = false;
        StartCoroutine("SlowBarrel");
        StartCoroutine("StopBarrel");
    }

    /// <summary>
    /// Maps rates from getAirgunRate to a delay: rate 40 gives 1 - 0.4 = 0.6 s, rates of 90 and
    /// above give 0.1 s, and the -1 returned for guns 5 to 8 gives 1.01 s.
    /// </summary>
    private void setGunsFiringRate()
    {
        int rate = getAirgunRate(CurrentGun);
        if (rate < 90)
            FIRE_RATE = 1f - rate * 0.01f;
        else
            FIRE_RATE = 0.1f;

        // The rate-based delay is replaced, so FIRE_RATE is always 0.2 s.
        FIRE_RATE = BLOODSPLAT_DISABLE_TIME;
    }

    /// <summary>
    /// Re-arms firing after FIRE_RATE, then shows the muzzle flash and keeps the barrels at state
    /// 2.
    /// </summary>
    private IEnumerator enableFire()
    {
        float fireRate = FIRE_RATE;
        // WaitForSeconds counts scaled time, so at a 0.1 time scale dividing by 10 keeps the real
        // delay unchanged: 0.2 s becomes 0.02 scaled seconds, still 0.2 s in real time.
        if (Time.timeScale == 0.1f)
            fireRate /= 10f;
        yield return new WaitForSeconds(fireRate);
        canFire = true;
        // The flash and its sounds play when the delay ends, not at the moment OnTap spends the
        // bullet.
        animateMuzzle();

        // True only once more bullets have been counted than capacity allows.
        if (AirGunCapacity < Constants.Bullet_Fired)
        {
            isTouchOver = true;
            StartCoroutine("SlowBarrel");
            StartCoroutine("StopBarrel");
            StopCoroutine("enableFire");
        }

        Left.SetInteger("State", 2);
        Right.SetInteger("State", 2);

        if (isPressed)
        {
            Left.SetInteger("State", 2);
            Right.SetInteger("State", 2);
        }

    }

    /// <summary>
    /// Hides the five bullet icons, then shows them one at a time, spread across the reload time.
    /// With a 1 s reload, icons appear at 0.1 s and then every 0.2 s after that.
    /// </summary>
    private IEnumerator drawNow()
    {

        float reloadTime = AirGunReloadtime;
        float bulletDelay = 0.1f;
        if (Time.timeScale == 0.1f)
        {
            reloadTime /= 10f;
            bulletDelay /= 10f;
        }
        // bullets must have at least five entries.
        for (int i = 0; i < 5; i++)
            bullets[i].gameObject.SetActive(false);

        yield return new WaitForSeconds(bulletDelay);
        // Count continues from where it stands, so if it was not reset to 0 fewer icons are
        // redrawn.
        while (Count < 5)
        {
            bullets[Count++].gameObject.SetActive(true);
            if (Count == 5)
                yield break;
            yield return new WaitForSeconds(reloadTime / 5);
        }

    }

    /// <summary>
    /// Blinks the reload text every 0.2 s until reloadBullets stops it.
    /// </summary>
    private IEnumerator reloadEffectRoutine()
    {
        float txtEffectTime = 0.2f;
        if (Time.timeScale == 0.1f)
            txtEffectTime /= 10;
        // Never ends by itself; it was started by name, so StopCoroutine with the same string can
        // end it.
        while (true)
        {
            yield return new WaitForSeconds(txtEffectTime);
            reloadText.SetActive(!reloadText.activeSelf);

        }
    }

    /// <summary>
    /// Waits the reload time, then refills the magazine by zeroing the shot count and icon counter
    /// and hides the reload text.
    /// </summary>
    private IEnumerator reloadBullets()
    {
        float reloadTime = AirGunReloadtime;
        if (Time.timeScale == 0.1f)
            reloadTime /= 10;
        Methods.playSound(shellSound);

        StartCoroutine("reloadEffectRoutine");
        // Set before the wait, so taps during the reload do not start another one.
        loading = true;
        yield return new WaitForSeconds(reloadTime);
        Constants.Bullet_Fired = 0;
        loading = false;
        Count = 0;
        StopCoroutine("reloadEffectRoutine");
        reloadText.SetActive(false);

        // On level 1, enemy spawning is resumed once the reload finishes.
        if (PreferenceManager.getLevelNumber() == 1)
        {
            Constants.isTutorialSpawningPaused = false;
        }
    }

    /// <summary>
    /// Spends one bullet on the given enemy if the magazine has room and the fire gate is open;
    /// otherwise, with an empty magazine, starts a reload.
    /// </summary>
    public void OnTap(GameObject enemy)
    {
        // With capacity 250 and 249 shots fired this passes; after the 250th shot the else branch
        // runs on the next call.
        if (AirGunCapacity > Constants.Bullet_Fired)
        {
            if (canFire)
            {

                Constants.Bullet_Fired++;
                isDown = true;

                canFire = false;
                // Barrels already at state 2 are left running; otherwise they are set to 1 and the
                // gun sounds play.
                if (Left.GetInteger("State") != 2)
                {
                    if (Constants.IsFirstTime)
                    {
                        Constants.IsFirstTime = false;
                    }
                    Left.SetInteger("State", 1);
                    Right.SetInteger("State", 1);
                    Methods.playSound(cg1Sound);
                    Methods.playSound(cg2Sound);
                }

                // Effect is taken from the pool at the alternating fire point and fired along the
                // camera's current rotation, using the gun id as its material.
                FireEffectParticleScript pScript = PoolHandler.Instance.getFireEffect(firePoints[(firePtIndex++) % 2].position);
                pScript.fire(transform.eulerAngles,fireMaterialId);

                // Started by name so it can be stopped with StopCoroutine("enableFire").
                StartCoroutine("enableFire");

                // Objects without BaseSharkScript still take the shot and show the splat, but take
                // no damage.
                BaseSharkScript bScript = enemy.GetComponent<BaseSharkScript>();
                if (bScript != null)
                {
                    bScript.setDamage(mBulletDamage);
                }

                animateBloodSplat(hit.point);
                HitYes = true;
                // On level 1 the reload starts as soon as the last bullet is spent, without
                // waiting for another tap.
                if (PreferenceManager.getLevelNumber() == 1 && AirGunCapacity == Constants.Bullet_Fired && !loading)
                {
                    StartCoroutine("SlowBarrel");
                    StartCoroutine("StopBarrel");
                    StartCoroutine(drawNow());
                    StartCoroutine("reloadBullets");
                }
            }
        }

        else
        {
            if (!loading)
            {
                StartCoroutine("SlowBarrel");
                StartCoroutine("StopBarrel");
                StartCoroutine(drawNow());
                StartCoroutine("reloadBullets");
            }
        }
    }

    /// <summary>
    /// Shows the right and left flashes in turn, each shrinking to zero over 0.3 s. SwitchMuzzle
    /// flips at once, so the next shot uses the other side.
    /// </summary>
    private void animateMuzzle()
    {

        Methods.playSound(shellSound);

        if (SwitchMuzzle)
        {
            MuzzleFlashRight.SetActive(true);
            MuzzleFlashRight.transform.localScale = MuzzleScale;
            LeanTween.scale(MuzzleFlashRight, Vector3.zero, 0.3f).setOnComplete(onMuzzleComplete);
            SwitchMuzzle = false;
            Methods.playSound(cg1Sound);
            Methods.playSound(cg2Sound);
        }
        else
        {
            MuzzleFlashLeft.SetActive(true);
            MuzzleFlashLeft.transform.localScale = MuzzleScale;
            LeanTween.scale(MuzzleFlashLeft, Vector3.zero, 0.3f).setOnComplete(onMuzzleComplete);
            SwitchMuzzle = true;
            Methods.playSound(cg2Sound);
            Methods.playSound(cg1Sound);
        }
    }

    /// <summary>
    /// Reads SwitchMuzzle when the tween finishes, not when it started, so a shot fired within
    /// those 0.3 s changes which flash is hidden.
    /// </summary>
    private void onMuzzleComplete()
    {
        if (SwitchMuzzle)
        {
            MuzzleFlashRight.SetActive(false);
        }
        else
        {
            MuzzleFlashLeft.SetActive(false);
        }
    }

    public void showGuns()
    {
        Guns.SetActive(true);
    }
    /// <summary>
    /// Moves the single shared splat object to the hit point and hides it 0.2 s later.
    /// </summary>
    private void animateBloodSplat(Vector3 pos)
    {
        BloodSplat.transform.position = pos;
        BloodSplat.SetActive(true);
        StartCoroutine("disableBloodSplat");
    }
    private IEnumerator disableBloodSplat()
    {
        yield return new WaitForSeconds(BLOODSPLAT_DISABLE_TIME);
        BloodSplat.SetActive(false);
    }

    // After the set frame rate of firing the guns set the parameter
    // of gun animation to 0 that is idle state
    private IEnumerator StopBarrel()
    {
        // 0.5 s is longer than SlowBarrel's 0.2 s, so when both start together the animators end
        // at 0.
        yield return new WaitForSeconds(0.5f);
        Left.SetInteger("State", 0);
        Right.SetInteger("State", 0);
    }

    private IEnumerator SlowBarrel()
    {
        yield return new WaitForSeconds(BLOODSPLAT_DISABLE_TIME);
        Left.SetInteger("State", 1);
        Right.SetInteger("State", 1);
    }

    /// <summary>
    /// Rotates the camera from drag movement, unless paused or movement is disabled.
    /// </summary>
    private void OnDrag(DragGesture gesture)
    {
        if (Methods.isPaused())
            return;

        if (isMovementDisabled)
            return;
        isTouchOver = false;

        if (axes == RotationAxes.MouseXAndY)
        {
            float scaleFac = Time.deltaTime;
            // At a 0.1 time scale, deltaTime is ten times smaller, so multiplying by 10 keeps
            // turning speed per real second the same.
            if (Time.timeScale == 0.1f)
                scaleFac *= 10;
            // Worked example: a drag of 2 units over a 0.016 s frame at sensitivity 250 turns 2 ×
            // 4 = 8 degrees.
            tempX = gesture.DeltaMove.x * (scaleFac * sensitivity);
            tempY = gesture.DeltaMove.y * (scaleFac * sensitivity);
            rotationX += tempX;
            if (rotationX < MinRotationX)
            {
            }
            else if (rotationX > maxRotationX)
            {
            }
            rotationY += tempY;
            // The two clamps together keep pitch within [-20, 60] with the default values.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            if (rotationY < MinRotationY)
            {
                rotationY = MinRotationY;

            }
            else if (rotationY > maxRotationY)
            {
                rotationY = maxRotationY;
            }
            // Pitch is negated because a positive X Euler angle tilts the view down, so dragging
            // up looks up.
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }


    }

    public void disableFireControl()
    {
        canFire = false;
    }

    public void enableFireControl()
    {
        canFire = true;
    }


    /// <summary>
    /// Only guns 1 to 4 have stored rates; any other id returns -1.
    /// </summary>
    public int getAirgunRate(int id)
    {
        switch (id)
        {
            case 1:
                return PreferenceManager.getAirGunRate1();
            case 2:
                return PreferenceManager.getAirGunRate2();
            case 3:
                return PreferenceManager.getAirGunRate3();
            case 4:
                return PreferenceManager.getAirGunRate4();
            default:
                return -1;
        }

    }

    public void resetRotations()
    {
        rotationX = rotationY = 0;
    }

    /// <summary>
    /// Gun ids are 1-based and gunSounds is 0-based; an id of 0 or one above gunSounds.Length
    /// throws. Both sound slots get the same source.
    /// </summary>
    public void setSound(int selectedGun)
    {
        selectedGun--;
        Debug.Log("SelectedGun" + selectedGun);
        cg1Sound = gunSounds[selectedGun];
        cg2Sound = gunSounds[selectedGun];

    }

}
