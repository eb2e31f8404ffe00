using UnityEngine;

/// <summary>
/// Shared run-time state: the screen the player is on, the per-level counters and flags, and the
/// damage values the powers set before they hit.
/// </summary>
public class Constants {

	public enum Android_Scene {
		SPLASH,
		MENU,
		LEVELSELECT,
		STORE,
		STORE_GUNUPGRADE,
		STORE_SHIPUPGRADE,
		STORE_SPECIALUPGRADE,
		STORE_CASHGEM_PANEL,
		STORE_CASHGEM_BUY,
		LOADING,
		GAMEPLAY,
		LEVELFAILCOMPLETE
	}

	public enum Medals {
		GOLD,
		SILVER,
		BRONZE
	}

	// Screens and navigation
	public static Android_Scene Current_Scene = Android_Scene.SPLASH;
	public static Android_Scene prevScene = Android_Scene.SPLASH;
	// The screen to return to when the cash and gems shop closes.
	public static Android_Scene beforePlusScene = Android_Scene.SPLASH;
	public static bool StoreFromMenu;
	public static bool LevelSwitchFromMenu;
	public static bool fromLevelComplete;
	public static bool CashSelected;
	public static bool isFromCashBought;
	public static bool isEnergyBarTweening;
	public static bool IsFirstTime;
	public static bool isWeaponTryOut;
	public static int PrevWeaponId = 1;

	// The rate-us dialog shows on every SHOW_RATEUS_VALUE-th end screen of a run.
	public const int SHOW_RATEUS_VALUE = 3;
	public static int RATEUS_COUNTER;

	// Seconds per enemy that the medal times are measured against.
	public const float TIME_PER_KILL = 5f;

	// Set by the laser missile and the air strike from their levels just before they hit.
	public static float LASER_DAMAGE = 100;
	public static float AIRSTRIKE_DAMAGE;

	// Per-level state
	public static int totalEnemies;
	public static int totalSpawn;
	public static int HeadShots;
	public static int killBonus;
	public static int killcount_shark1;
	public static int Bullet_Fired;
	public static int TOTAL_BOSSES;
	public static bool isBossShark;
	public static bool isGameOver;
	public static bool isGotHit;
	public static bool isPlayerMoving;
	public static bool isSomeoneattacking;
	public static bool isTutorialKillShot;
	public static bool isTutorialMissileShot;
	public static bool isTutorialSpawningPaused;

	/// <summary>
	/// Clears what one level leaves behind, before Retry, Home or the back key start the next.
	/// </summary>
	public static void reset()
	{
		totalEnemies = 0;
		totalSpawn = 0;
		HeadShots = 0;
		killBonus = 0;
		killcount_shark1 = 0;
		Bullet_Fired = 0;
		TOTAL_BOSSES = 0;
		isBossShark = false;
		isGameOver = false;
		isGotHit = false;
		isPlayerMoving = false;
		isSomeoneattacking = false;
		isTutorialKillShot = false;
		isTutorialMissileShot = false;
		isTutorialSpawningPaused = false;
		LMC.g_enemyUnitsRemaining = 0;
	}

	public static HudScript getHud()
	{
		return GameObject.FindGameObjectWithTag("Hud").GetComponent<HudScript>();
	}

	public static NewStoreScript getStore()
	{
		return (NewStoreScript)GameObject.FindObjectOfType(typeof(NewStoreScript));
	}
}
