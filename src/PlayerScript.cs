using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The player's ship (tag Player): health, the shield power, the hit flash and the start of each
/// level. The guns and the aim belong to controlScript (MouseLook).
/// </summary>
public class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Raised once a level, on the frame after the hit that takes health to 0: the kill shot's
	/// callers restore time after that hit, and the game over pauses the game.
	/// </summary>
	public static event Action OnGameOver;

	/// <summary>
	/// Raised when the shield's time runs out.
	/// </summary>
	public static event Action OnShieldDisabled;

	// Shield time is the base time plus a step for each shield (invisibility) level: level 1 gives
	// 6 s, level 12 gives 11.5 s.
	const float SHIELD_BASE_TIME = 5.5f;
	const float SHIELD_TIME_PER_LEVEL = 0.5f;

	// The red hit overlay stays on this long after each hit.
	const float HIT_FLASH_TIME = 0.2f;

	public EnemySpawnManager spawnManager;

	public MouseLook controlScript;

	public HudScript hud;

	public GameObject hitSprite;

	float health;

	bool isShieldOn;

	bool isGameOver;

	void Awake()
	{
		health = PreferenceManager.getPlayerHealth();
	}

	public float getHealth()
	{
		return health;
	}

	public void setHealth(float pHealth)
	{
		health = pHealth;
	}

	/// <summary>
	/// The shield stops ordinary hits; a kill shot goes through it. Once health reaches 0 the game
	/// is over and later hits are ignored until directStart.
	/// </summary>
	public void setDamage(float amount, bool isKillShot)
	{
		if (isGameOver)
			return;

		if (isShieldOn && !isKillShot)
			return;

		health -= amount;
		Constants.isGotHit = true;
		hud.updateHealthBar(Mathf.Max(health, 0f));
		flashHitSprite();

		if (health <= 0f)
		{
			isGameOver = true;
			Debug.Log("Player died");
			StartCoroutine("raiseGameOver");
		}
	}

	IEnumerator raiseGameOver()
	{
		yield return null;
		if (OnGameOver != null)
		{
			OnGameOver();
		}
	}

	void flashHitSprite()
	{
		hitSprite.SetActive(true);
		// A new hit restarts the timer, so the overlay stays on through a run of hits.
		CancelInvoke("hideHitSprite");
		Invoke("hideHitSprite", HIT_FLASH_TIME);
	}

	void hideHitSprite()
	{
		hitSprite.SetActive(false);
	}

	public void enableShield()
	{
		float shieldTime = SHIELD_BASE_TIME + PreferenceManager.getShieldLevel() * SHIELD_TIME_PER_LEVEL;
		Debug.Log("Shield on for " + shieldTime);
		isShieldOn = true;
		CancelInvoke("disableShield");
		Invoke("disableShield", shieldTime);
	}

	void disableShield()
	{
		isShieldOn = false;
		if (OnShieldDisabled != null)
		{
			OnShieldDisabled();
		}
	}

	public void hideGuns()
	{
		controlScript.Guns.SetActive(false);
	}

	/// <summary>
	/// After the store: the gun, its damage and rate, and the health upgrade take effect at once.
	/// The power bar is the HUD's own (HudScript.updatePowerCapacity).
	/// </summary>
	public void updatePlayerDetails()
	{
		controlScript.updateGunAndRate();
		health = PreferenceManager.getPlayerHealth();
		hud.updateHealthBar(health);
		hud.updateHUD();
	}

	/// <summary>
	/// Starts a level: at the scene's start (LevelSwitchHandler.startMovement) and again after Next
	/// on the win screen. Spawning starts before the HUD is updated, so it shows the new enemy count.
	/// </summary>
	public void directStart()
	{
		health = PreferenceManager.getPlayerHealth();
		isGameOver = false;

		controlScript.showGuns();
		controlScript.enableFireControl();

		Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
		spawnManager.startSpawning();

		hud.gameObject.SetActive(true);
		hud.hudItems.SetActive(true);
		hud.disableLvlComplete();
		hud.updateHealthBar(health);
		hud.updateHUD();
	}
}
