using UnityEngine;

/// <summary>
/// The player's saved progress, kept in PlayerPrefs. A missing key reads as a fresh install: level
/// 1, gun 1 unlocked and selected at its minimum damage and capacity, full health and power, and
/// enough cash and gems for the store tutorial (one 600 cash gun upgrade, one 9 gem shield).
/// Prices hold the last price paid; 0 means nothing bought yet.
/// </summary>
public class PreferenceManager {

	public const int START_CASH = 1000;
	public const int START_GEMS = 10;

	private static bool getBool(string key, bool def)
	{
		return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
	}

	private static void setBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private static void setInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	private static void addInt(string key, int def, int amount)
	{
		setInt(key, PlayerPrefs.GetInt(key, def) + amount);
	}

	// Flags
	public static bool AdsRemoved
	{
		get { return getBool("AdsRemoved", false); }
		set { setBool("AdsRemoved", value); }
	}

	public static bool HasLogIn
	{
		get { return getBool("HasLogIn", false); }
		set { setBool("HasLogIn", value); }
	}

	public static bool HasRatedUs
	{
		get { return getBool("HasRatedUs", false); }
		set { setBool("HasRatedUs", value); }
	}

	public static int CurrentWeaponTryout
	{
		get { return PlayerPrefs.GetInt("CurrentWeaponTryout", 0); }
		set { setInt("CurrentWeaponTryout", value); }
	}

	public static bool getStoreTutorialShown()
	{
		return getBool("StoreTutorialShown", false);
	}

	public static void setStoreTutorialShown()
	{
		setBool("StoreTutorialShown", true);
	}

	public static bool getGameTutorialShown()
	{
		return getBool("GameTutorialShown", false);
	}

	public static void setGameTutorialShown()
	{
		setBool("GameTutorialShown", true);
	}

	// Level and XP
	public static int getLevelNumber()
	{
		return PlayerPrefs.GetInt("LevelNumber", 1);
	}

	public static void setLevelNumber(int level)
	{
		setInt("LevelNumber", level);
	}

	public static int getPlayerXP()
	{
		return PlayerPrefs.GetInt("PlayerXP", 0);
	}

	public static void updatePlayerXP(int xp)
	{
		addInt("PlayerXP", 0, xp);
	}

	// Starts at 0, where STATCONSTANTS' XP range is 0 to 100.
	public static int getXpLevel()
	{
		return PlayerPrefs.GetInt("XpLevel", 0);
	}

	public static void incrementXpLevel()
	{
		addInt("XpLevel", 0, 1);
	}

	// Money: cash and coins (gems)
	public static int getPlayerCash()
	{
		return PlayerPrefs.GetInt("PlayerCash", START_CASH);
	}

	public static void incrementPlayerCash(int amount)
	{
		addInt("PlayerCash", START_CASH, amount);
	}

	public static void decrementPlayerCash(int amount)
	{
		addInt("PlayerCash", START_CASH, -amount);
	}

	public static int getPlayerCoins()
	{
		return PlayerPrefs.GetInt("PlayerCoins", START_GEMS);
	}

	public static void incrementPlayerCoins(int amount)
	{
		addInt("PlayerCoins", START_GEMS, amount);
	}

	public static void decrementPlayerCoins(int amount)
	{
		addInt("PlayerCoins", START_GEMS, -amount);
	}

	// Ship
	public static int getPlayerHealth()
	{
		return PlayerPrefs.GetInt("PlayerHealth", (int)STATCONSTANTS.MAX_HEALTH);
	}

	public static void UpdatePlayerHealth(int amount)
	{
		addInt("PlayerHealth", (int)STATCONSTANTS.MAX_HEALTH, amount);
	}

	public static int getPlayerPower()
	{
		return PlayerPrefs.GetInt("PlayerPower", (int)STATCONSTANTS.MAX_POWER);
	}

	public static void UpdatePlayerPower(int amount)
	{
		addInt("PlayerPower", (int)STATCONSTANTS.MAX_POWER, amount);
	}

	public static int getHealthPrice()
	{
		return PlayerPrefs.GetInt("HealthPrice", 0);
	}

	public static void setHealthPrice(int price)
	{
		setInt("HealthPrice", price);
	}

	public static int getVoltPrice()
	{
		return PlayerPrefs.GetInt("VoltPrice", 0);
	}

	public static void setVoltPrice(int price)
	{
		setInt("VoltPrice", price);
	}

	// Powers: levels start at 1 (STATCONSTANTS.LV_POWER_PRIMARY)
	public static int getShieldLevel()
	{
		return PlayerPrefs.GetInt("ShieldLevel", STATCONSTANTS.LV_POWER_PRIMARY);
	}

	public static void upgradeShieldLevel(int amount)
	{
		addInt("ShieldLevel", STATCONSTANTS.LV_POWER_PRIMARY, amount);
	}

	public static int getShieldPrice()
	{
		return PlayerPrefs.GetInt("ShieldPrice", 0);
	}

	public static void setShieldPrice(int price)
	{
		setInt("ShieldPrice", price);
	}

	public static int getAirStrikeLevel()
	{
		return PlayerPrefs.GetInt("AirStrikeLevel", STATCONSTANTS.LV_POWER_PRIMARY);
	}

	public static void upgradeAirStrikeLevel(int amount)
	{
		addInt("AirStrikeLevel", STATCONSTANTS.LV_POWER_PRIMARY, amount);
	}

	public static int getAirStrikePrice()
	{
		return PlayerPrefs.GetInt("AirStrikePrice", 0);
	}

	public static void setAirStrikePrice(int price)
	{
		setInt("AirStrikePrice", price);
	}

	public static int getLaserLevel()
	{
		return PlayerPrefs.GetInt("LaserLevel", STATCONSTANTS.LV_POWER_PRIMARY);
	}

	public static void upgradeLaserLevel(int amount)
	{
		addInt("LaserLevel", STATCONSTANTS.LV_POWER_PRIMARY, amount);
	}

	// The laser's price is kept under the rocket key.
	public static int getRocketPrice()
	{
		return PlayerPrefs.GetInt("RocketPrice", 0);
	}

	public static void setRocketPrice(int price)
	{
		setInt("RocketPrice", price);
	}

	// The laser missile is the HUD's mine: its power cost follows the laser level.
	public static int getMinesLevel()
	{
		return getLaserLevel();
	}

	// Guns, by 1-based id
	public static int getSelectedGun()
	{
		return PlayerPrefs.GetInt("SelectedGun", 1);
	}

	public static void setSelectedGun(int id)
	{
		setInt("SelectedGun", id);
	}

	public static bool getIsGunUnLocked(int id)
	{
		return getBool("GunUnlocked" + id, id == 1);
	}

	public static void setIsGunUnLocked(int id, bool unlocked)
	{
		setBool("GunUnlocked" + id, unlocked);
	}

	public static float getGunDamage(int id)
	{
		return PlayerPrefs.GetFloat("GunDamage" + id, STATCONSTANTS.GunMinDamage[id-1]);
	}

	/// <summary>
	/// Adds to the gun's damage, rounded to hundredths so ten steps land exactly on the maximum,
	/// and never past GunMaxDamage.
	/// </summary>
	public static void upgradeGunDamage(int id, float amount)
	{
		float damage = Mathf.Round((getGunDamage(id) + amount) * 100f) / 100f;
		PlayerPrefs.SetFloat("GunDamage" + id, Mathf.Min(damage, STATCONSTANTS.GunMaxDamage[id-1]));
	}

	public static int getGunPrice(int id)
	{
		return PlayerPrefs.GetInt("GunDamagePrice" + id, 0);
	}

	public static void setGunDamagePrice(int id, int price)
	{
		setInt("GunDamagePrice" + id, price);
	}

	public static int getGunCapacity(int id)
	{
		return PlayerPrefs.GetInt("GunCapacity" + id, STATCONSTANTS.GunMinCapacity[id-1]);
	}

	public static int getAirGunRate1()
	{
		return getAirGunRate(1);
	}

	public static int getAirGunRate2()
	{
		return getAirGunRate(2);
	}

	public static int getAirGunRate3()
	{
		return getAirGunRate(3);
	}

	public static int getAirGunRate4()
	{
		return getAirGunRate(4);
	}

	private static int getAirGunRate(int id)
	{
		return PlayerPrefs.GetInt("AirGunRate" + id, STATCONSTANTS.baseGunRate[id-1]);
	}

	// Reload times start at the slowest; guns 5 to 8 share the fifth value.
	public static float getAirGunReloadTime1()
	{
		return getAirGunReloadTime(1);
	}

	public static float getAirGunReloadTime2()
	{
		return getAirGunReloadTime(2);
	}

	public static float getAirGunReloadTime3()
	{
		return getAirGunReloadTime(3);
	}

	public static float getAirGunReloadTime4()
	{
		return getAirGunReloadTime(4);
	}

	public static float getAirGunReloadTime5()
	{
		return getAirGunReloadTime(5);
	}

	public static void upgradeAirGunReloadTime1()
	{
		upgradeAirGunReloadTime(1);
	}

	public static void upgradeAirGunReloadTime2()
	{
		upgradeAirGunReloadTime(2);
	}

	public static void upgradeAirGunReloadTime3()
	{
		upgradeAirGunReloadTime(3);
	}

	public static void upgradeAirGunReloadTime4()
	{
		upgradeAirGunReloadTime(4);
	}

	// The reload tables hold four guns; a higher id uses the last one.
	private static int reloadIndex(int id)
	{
		return Mathf.Min(id, STATCONSTANTS.GunMaxReloadTime.Length) - 1;
	}

	private static float getAirGunReloadTime(int id)
	{
		return PlayerPrefs.GetFloat("AirGunReloadTime" + id, STATCONSTANTS.GunMaxReloadTime[reloadIndex(id)]);
	}

	/// <summary>
	/// One step takes (max - min) / TotalGunUpgrades off the reload time, as a damage step adds,
	/// and never below GunMinReloadTime.
	/// </summary>
	private static void upgradeAirGunReloadTime(int id)
	{
		int i = reloadIndex(id);
		float step = (STATCONSTANTS.GunMaxReloadTime[i] - STATCONSTANTS.GunMinReloadTime[i]) / STATCONSTANTS.TotalGunUpgrades;
		float time = Mathf.Round((getAirGunReloadTime(id) - step) * 100f) / 100f;
		PlayerPrefs.SetFloat("AirGunReloadTime" + id, Mathf.Max(time, STATCONSTANTS.GunMinReloadTime[i]));
	}

	// Records
	public static int getKillShots()
	{
		return PlayerPrefs.GetInt("KillShots", 0);
	}

	public static void upgradeKillShots(int amount)
	{
		addInt("KillShots", 0, amount);
	}

	public static int getHeadShots()
	{
		return PlayerPrefs.GetInt("HeadShots", 0);
	}

	public static int GetBossKills()
	{
		return PlayerPrefs.GetInt("BossKills", 0);
	}

	public static void IncBossKills()
	{
		addInt("BossKills", 0, 1);
	}

	public static int getUntouchable()
	{
		return PlayerPrefs.GetInt("Untouchable", 0);
	}

	public static void upgradeUntouchable(int amount)
	{
		addInt("Untouchable", 0, amount);
	}
}
