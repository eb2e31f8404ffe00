/*
 * Holds game balance numbers such as prices, bonuses and per-gun tables, plus static helpers. The
 * helpers turn kill counts into XP and compare the saved XP against a squared level threshold. The
 * per-gun arrays are indexed by gun position, and XP reads and writes go through
 * PreferenceManager.
 */
using UnityEngine;

public class STATCONSTANTS {

	public const int POWER_REFILL_PRICE = 1;
	public const int HEALTH_REFILL_PRICE = 1;
	
	public const float MAX_POWER = 100;
	public const float MAX_HEALTH = 100;


	public const int PRIMARY_POWER = 33;
	public const int INTERMEDIATE_POWER = 66;
	public const int ADVANCED_POWER = 99;

	public const int LV_POWER_PRIMARY = 1;
	public const int LV_POWER_INTERMEDIATE = 6;
	public const int LV_POWER_ADVANCED = 12;
	
	public const int MINES_LV1_DAMAGE = 12;
	public const int MINES_LV2_DAMAGE = 18;
	public const int MINES_LV3_DAMAGE = 24;

	public const int BONUS_COPTER_MIN = 17;
	public const int BONUS_COPTER_MAX = 20;
	public const int BONUS_SOLDIER_MIN = 5;
	public const int BONUS_SOLDIER_MAX = 7;
	public const int BONUS_TANK_MIN = 10;
	public const int BONUS_TANK_MAX = 16;
	public const int BONUS_COMANDER_MIN = 8;
	public const int BONUS_COMANDER_MAX = 12;
	public const int BONUS_LEVEL_COMPLETION = 2;
	public const int BONUS_GOOD_HEALTH = 2;
	public const int BONUS_BOSS_LEVEL = 4;

	public const int MIN_LIMIT = 500;
	public const int MAX_LIMIT = 700;

	public const float DIVIDER = 1000;

	public static readonly int[] gunCoinPrice = {0,100,300,450,600,700,800,950};

	public const int TOTAL_GUNS = 4;

	public const int BASE_GRENADE_GUN_RATE = 10;
	public const int BASE_RELOAD_MULTIPLIER = 100;

	public static readonly float[] GunRateUpgrade = {1f,1.75f,2.5f,3.25f,4.25f,5f,5.75f,6.5f};
	public static readonly float[] GunRateBasePrice = {600,800, 1200,1400,1600,1800,2000,2200};
	public static readonly float[] GunRatePriceStep = {1.5f,1.4f,1.3f,1.2f,1.2f,1.2f,1.2f,1.2f};

	public static readonly int[] GunLevelStep = {1,2,3,4,5,6,7,8};
	public static readonly string[] gunNames = {"Double Machine Gun","Robot Chain","Vicker M2", "Double Barrel Ultimate", "Double Laser", "Double Missile", "Double Plasma", "Double Flak"};
	
	public static readonly float[] GunMinReloadTime = {1,1,1,1};
	public static readonly float[] GunMaxReloadTime = {5,5,5,5};

	public static readonly float[] GunMinDamage = {6,12,20,28,34,42,50,58};
	public static readonly float[] GunMaxDamage = {12,20,28,34,42,50,58,66};
	public static readonly int[] GunDamageBasePrice = {600,800, 1200,1400,1600,1800,2000,2200};
	public static readonly float[] GunDamagePriceStep = {1.5f,1.4f,1.3f,1.2f,1.2f,1.2f,1.2f,1.2f};

	public static readonly float damageStep = 0.25f;

	public static readonly int[] GunMinCapacity = {30,40,45,50,55,60,60,70};
	public static readonly int[] GunMaxCapacity = {60,80,90,100,110,120,130,140};
	public static readonly float[] GunCapacityBasePrice = {600, 800, 1200,1400,1600,1800,2000,2200};
	public static readonly float[] GunCapacityPriceStep = {1.5f,1.4f,1.3f,1.2f,1.2f,1.2f,1.2f,1.2f};

	public static readonly int capacityStep = 1;

	public static readonly float TotalGunUpgrades = 10;

	public static readonly float ShipBaseStability = 5;
	public static readonly float ShipMinStability = 0.4f;
	public static readonly float ShipStabilityStep = 0.2f;
	public static readonly float ShipStabilityBasePrice = 500;
	public static readonly float ShipStabilityPriceStep = 300;

	public static readonly int XP_PER_SIMPLEKILL = 10;
	public static readonly int XP_PER_HEADSHOT = 20;
	/// <summary>
	/// Private, so XP thresholds are reached only through getCurrentMaxXp and getPrevMaxXp.
	/// </summary>
	private static readonly int XP_MULTIPLIER = 100;

	public static readonly int [] GunUnlockXp = {0,1000,1500,2000};
	/// <summary>
	/// Each entry multiplies the gun's minimum reload time by a rate. With every minimum time at 1,
	/// this gives 20, 35, 45 and 55.
	/// </summary>
	public static readonly int [] baseGunRate = {
		(int)GunMinReloadTime[0] * 20,
		(int)GunMinReloadTime[1] * 35, 
		(int)GunMinReloadTime[2] * 45, 
		(int)GunMinReloadTime[3] * 55
	};
	public static readonly int [] gunAttack = {6, 10, 16, 24, 32};

	public static void calculateAndSaveXp(int simpleKills, int headshots) {
		// For example, 4 simple kills and 2 headshots give 4×10 + 2×20 = 80 XP.
		int xp = (simpleKills * XP_PER_SIMPLEKILL) + (headshots * XP_PER_HEADSHOT);
		PreferenceManager.updatePlayerXP (xp);
	}

	public static int getCurrentMaxXp() {
		int level = PreferenceManager.getXpLevel ();
		// The threshold grows with the square of the next level: at level 2 it is 3×3×100 = 900
		// XP.
		int maxXP = (level+1) * (level+1) * XP_MULTIPLIER;
		return maxXP;
	}
	public static int getPrevMaxXp() {
		int level = PreferenceManager.getXpLevel () - 1;
		// Uses the level below, so it returns 2×2×100 = 400 at level 2 and 0 at level 0.
		int maxXP = (level+1) * (level+1) * XP_MULTIPLIER;
		return maxXP;
	}

	public static void updateXpLevel() {
		int playerXP = PreferenceManager.getPlayerXP ();
		int playerMaxLS = getCurrentMaxXp ();
		// Raises the level by at most one per call, even when XP already passes several
		// thresholds. For example, 1000 XP at level 0 (threshold 100) moves only to level 1.
		if(playerXP >= playerMaxLS) {
			PreferenceManager.incrementXpLevel ();
		}
		// Submits the saved XP total as a score on every call, whether or not the level changed.
		PlayServicesManager.SubmitScore (PreferenceManager.getPlayerXP (), "YOUR_LEADERBOARD_ID");
	}
	
}
