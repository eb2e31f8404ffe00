/*
 * Holds health, death and pooling for enemies. onSpawn resets health and looks up the player, HUD
 * and camera. setDamage lowers health, and on the first fatal hit it stops firing, announces the
 * kill and starts the death and recycle steps. Subclasses override playDeathAnimation,
 * OnStartingFire and OnGunFired for their own visuals. onSpawn must run before setDamage, because
 * it sets the health cap and the player reference.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyScript : MonoBehaviour
{
	
	private const float speed = 5f;
	
	private float MAX_HEALTH ;

	public GenericMovementScript movementScript;
	public GenericCannonScript cannonScript;
	public ParticleEmitter particles;
	public float rotationSpeed;
	public float moveSpeed;
	
	private GameObject target;
	private float health;
	private float stopDistance;
	private Bullet hitBullet;
	private PlayerScript playerScript;
	private bool isFiring;
	private bool isAlive;
	private Transform targetTransform;
	private float offsetForShake = -1;
	
	public float recycleDelay;
	public AudioSource deathSound;
	
	private HudScript hud;
	private MouseLook MouseScript;

	private bool firstTime = true;

	private Vector3 spawnPosition;

	public HealthScript healthScript;

	/// <summary>
	/// Static, so subscribers hear about every enemy's death; setDamage raises it once per death.
	/// </summary>
	public static event Action OnEnemyKilled;

	public AudioSource flyBySound;

	// Use this for initialization
	void Start ()
	{		
			
	}


	
	public void onSpawn (float pHealth, float pStopDistamce)
	{
		gameObject.tag = "enemy";
		Constants.totalSpawn ++;
		// The player is looked up only on this instance's first spawn and is kept across reuses.
		if (target == null) {
			target = GameObject.FindGameObjectWithTag ("Player");
			playerScript = target.GetComponent<PlayerScript>();
		}
		
		
		// Both values start at pHealth, so the bar fraction health/MAX_HEALTH starts at 1.
		MAX_HEALTH = health = pHealth;
		stopDistance = pStopDistamce;
		isAlive = true;
		isFiring = false;
		collider.enabled = true;
		
		hud = GameObject.FindGameObjectWithTag ("Hud").GetComponent<HudScript> ();
		MouseScript = GameObject.FindWithTag("MainCamera").GetComponent<MouseLook>();
		
		spawnPosition = transform.position;
		if(!firstTime) {
			transform.position = spawnPosition;
			if(cannonScript != null) {
				cannonScript.resetCannon();
			}
			if(movementScript != null) {
				movementScript.resetMovement();
			}
			
			
		}
		firstTime = false;
		
		if(movementScript != null) {
			movementScript.startMovement();
		}
	}

	private void playFlyBySound() {
		Methods.playSound (flyBySound);
	}
	
	void OnTriggerEnter (Collider collider) {
		// Touching any collider whose name contains "bound" sends the enemy back to where it last
		// spawned and resets its cannon and wrap settings.
		if (collider.name.Contains ("bound")) {
			resetEnemySettings();
		}
	}
	
	public void resetEnemySettings() {
		transform.position = spawnPosition;
		if(cannonScript != null) {
			cannonScript.resetCannon();
		}
		if(movementScript != null) {
			movementScript.resetWrapSettings();
		}
	}
	
	public void setDamage (float damage)
	{
		health -= damage;
		// The bar updates before the death check, so the killing hit still shows on it.
		setHealthBar();
		// isAlive makes the death branch run only once, even though health keeps falling below
		// zero on later hits.
		if (health <= 0f && isAlive) {
			healthScript.enabled = false;
			if(cannonScript != null) {
				cannonScript.stopFire();
			}
			
			LMC.g_enemyUnitsRemaining --;
			if(OnEnemyKilled!=null)
			{
				OnEnemyKilled();
			}
			isAlive = false;
			transform.collider.enabled = false;
			stopMovement();
			float distance = Vector3.Distance(playerScript.gameObject.transform.position, gameObject.transform.position);
			playDeathAnimation();
			StartCoroutine("recycleSelf");
		}
	}

	private void stopMovement() {
	}

	private void setHealthBar() {
		if (!isAlive) {
			return;
		}
		healthScript.enabled = true;
		// For example, 30 health out of 120 gives 0.25.
		healthScript.setHealth (health/MAX_HEALTH);
		
	}

	IEnumerator recycleSelf ()
	{
		yield return new WaitForSeconds (recycleDelay);
		Methods.stopSound (flyBySound);
		this.Recycle<EnemyScript> ();
	}
	
	public virtual void playDeathAnimation() {
		MouseScript.SlowThenStopGuns ();
		gameObject.tag = "dead";
		LeanTween.moveLocalY(gameObject, 0f, 3f);
		Methods.playSound (deathSound);
		
		PreferenceManager.upgradeKillShots (1);
		int killshots = PreferenceManager.getKillShots ();
		Debug.Log ("+++++++++++Kill Shots+++++++++" + killshots);
	}
	
	
	
	public virtual void OnStartingFire(){
	}
	
	public virtual void OnGunFired(){
	}
	
	public void lookAtPlayer() {
		transform.LookAt (GameObject.FindGameObjectWithTag ("Player").transform.position);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}

	public GameObject getTarget() {
		return target;
	}
}
