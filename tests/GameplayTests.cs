using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A level played from a saved game: both tutorials done and the level number saved, then Store and Play
// from the menu. The first shark of the level is out, straight ahead, when playLevel returns.
public abstract class LevelTest : GameTest
{
	protected void playLevel(int level)
	{
		PreferenceManager.setStoreTutorialShown();
		PreferenceManager.setGameTutorialShown();
		PreferenceManager.setLevelNumber(level);
		act("wait 0.5", "tap StoreButton", "tap StorePlayButton", "wait 3");
	}

	// Lets the game run until done holds, at most the given seconds.
	protected bool waitFor(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += 0.1f)
			act("wait 0.1");
		return done();
	}

	protected static float barScale(string name)
	{
		return GameObject.Find(name).transform.localScale.x;
	}

	protected static float health()
	{
		return find<PlayerScript>().getHealth();
	}

	protected static GameObject[] enemies()
	{
		return GameObject.FindGameObjectsWithTag("enemy");
	}
}

public class GameplayTests : LevelTest
{
	// A muzzle flash shows at each shot and shrinks away.
	static bool flash()
	{
		return new[] { "MuzzleLeft", "MuzzleRight" }.Any(m => shown(m) && GameObject.Find(m).transform.localScale.x > 0f);
	}

	[Fact]
	public void levelStartsWithTheSelectedGunHudAndSharks()
	{
		PreferenceManager.setIsGunUnLocked(3, true);
		PreferenceManager.setSelectedGun(3);
		playLevel(2);
		Transform guns = find<MouseLook>().Guns.transform;
		Assert.True(guns.Find("Gun3").gameObject.activeSelf);
		Assert.False(guns.Find("Gun1").gameObject.activeSelf);
		Assert.Equal("Level:2", text("HudLevel"));
		Assert.Equal("3", text("HudEnemies"));
		Assert.Equal("1000", text("HudCash"));
		Assert.Equal("10", text("HudGems"));
		Assert.Equal(1f, barScale("PowerBar"));
		Assert.Equal(1f, barScale("HealthBar"));
		Assert.Single(enemies());
		// Gun 3's damage (20) takes the level's 30 health in two shots.
		Assert.True(waitFor(() => text("HudEnemies") == "2", 2));
		Assert.Equal(2, Constants.Bullet_Fired);
		noErrors();
	}

	[Fact]
	public void dragTurnsTheGunsOntoASharkAndTheyShootIt()
	{
		playLevel(2);
		GreenSharkScript green = null;
		Assert.True(waitFor(() => (green = find<GreenSharkScript>()) != null, 5));
		act("wait 1");
		Assert.True(green.sharkAlive());
		Assert.False(shown("BloodSplat") || flash());
		act("drag -6 0");
		Assert.Equal(335f, find<MouseLook>().transform.eulerAngles.y, 0);
		Assert.True(waitFor(() => shown("BloodSplat") && flash(), 1));
		Assert.True(waitFor(() => !green.sharkAlive(), 2));
		Assert.Equal("1", text("HudEnemies"));
		noErrors();
	}

	[Fact]
	public void magazineEmptiesAtItsCapacityThenReloads()
	{
		// Level 15's sharks take 18 shots of gun 1; its magazine holds 30.
		playLevel(15);
		Assert.True(waitFor(() => Constants.Bullet_Fired == STATCONSTANTS.GunMinCapacity[0], 20));
		Assert.True(waitFor(() => shown("ReloadText"), 1));
		Assert.False(shown("BulletIcon5"));
		Assert.Equal(30, Constants.Bullet_Fired);
		Assert.True(waitFor(() => Constants.Bullet_Fired < 30, 1.2f));
		act("wait 0.3");
		Assert.False(shown("ReloadText"));
		Assert.True(shown("BulletIcon5"));
		Assert.InRange(Constants.Bullet_Fired, 1, 3);
		noErrors();
	}

	[Fact]
	public void sharksBiteThePlayerAndDieForABonus()
	{
		playLevel(2);
		BlackSharkScript first = find<BlackSharkScript>();
		Assert.True(waitFor(() => text("HudEnemies") == "2", 2));
		Assert.Equal("dead", first.tag);
		Assert.True(GameObject.Find("BloodEffect(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.InRange(Constants.killBonus, 17, 20);
		Assert.Equal(1, PreferenceManager.getKillShots());
		Assert.True(logged(GPGSIds.achievement_first_kill));
		// The green shark from the left is not in the crosshair: it bites.
		Assert.True(waitFor(() => health() < 100f, 15));
		Assert.Equal(100f - find<GreenSharkScript>().movement.hitDamage, health());
		Assert.Equal(health() / 100f, barScale("HealthBar"));
		Assert.True(shown("HitSprite"));
		// The first shark went back to its pool and came again as the third, from the right.
		Assert.Equal(2, enemies().Length);
		Assert.Contains(first.gameObject, enemies());
		Assert.True(first.transform.position.x > 0f);
		noErrors();
	}

	[Fact]
	public void killShotSlowsTimeUntilTheSharkIsShot()
	{
		playLevel(3);
		Assert.True(waitFor(() => enemies().Length == 2 && find<GraySharkScript>() != null, 10));
		act("tap AirStrikeButton");
		// The kill shot comes last, from the left.
		Assert.True(waitFor(() => Time.timeScale == 0.1f, 30));
		Assert.True(shown("KillShotTarget"));
		act("drag -6 0");
		Assert.True(waitFor(() => Time.timeScale == 1f, 3));
		Assert.False(shown("KillShotTarget"));
		Assert.Equal(100f, health());
		Assert.Equal("0", text("HudEnemies"));
		noErrors();
	}

	[Fact]
	public void shieldStopsBites()
	{
		playLevel(3);
		GreenSharkScript green = null;
		Assert.True(waitFor(() => (green = find<GreenSharkScript>()) != null && green.transform.position.magnitude < 25f, 15));
		act("tap ShieldButton");
		bool bitten = false;
		waitFor(() => bitten |= green.anim.getCurrentAnim() == SnakeAnimator.AnimState.ATTACK, 5);
		Assert.True(bitten);
		Assert.Equal(100f, health());
		noErrors();
	}

	[Fact]
	public void hudPowersCostPowerAndRefillsCostAGem()
	{
		playLevel(2);
		Assert.True(waitFor(() => health() < 100f, 15));
		act("tap HealthRefillButton");
		Assert.Equal(100f, health());
		Assert.Equal(1f, barScale("HealthBar"));
		Assert.Equal("9", text("HudGems"));
		act("tap ShieldButton");
		Assert.Equal(0.67f, barScale("PowerBar"), 3);
		act("tap MissileButton");
		Assert.Equal(0.34f, barScale("PowerBar"), 3);
		act("tap AirStrikeButton");
		Assert.Equal(0.01f, barScale("PowerBar"), 3);
		act("tap PowerRefillButton");
		Assert.Equal(1f, barScale("PowerBar"));
		Assert.Equal("8", text("HudGems"));
		Assert.Equal(8, PreferenceManager.getPlayerCoins());
		// The missile and the air strike kill the two sharks that are out.
		Assert.True(waitFor(() => text("HudEnemies") == "0", 5));
		noErrors();
	}

	// Past level 6 of its upgrade a power costs 66.
	[Fact]
	public void upgradedPowersCostTheMiddlePrice()
	{
		PreferenceManager.upgradeShieldLevel(6);
		PreferenceManager.upgradeAirStrikeLevel(6);
		PreferenceManager.upgradeLaserLevel(6);
		playLevel(2);
		foreach (string power in new[] { "ShieldButton", "MissileButton", "AirStrikeButton" })
		{
			act("tap " + power);
			Assert.Equal(0.34f, barScale("PowerBar"), 3);
			act("tap PowerRefillButton");
		}
		noErrors();
	}

	[Fact]
	public void powersNeedEnoughPowerAndRefillsOnlyWhatIsMissing()
	{
		PreferenceManager.decrementPlayerCoins(9);
		playLevel(2);
		act("tap PowerRefillButton", "tap HealthRefillButton");
		Assert.Equal("1", text("HudGems"));
		act("tap ShieldButton", "tap ShieldButton");
		Assert.Equal(0.67f, barScale("PowerBar"), 3);
		act("tap MissileButton", "tap AirStrikeButton", "wait 3", "tap AirStrikeButton");
		Assert.Equal(0.01f, barScale("PowerBar"), 3);
		act("tap PowerRefillButton", "tap ShieldButton");
		Assert.Equal(1f, barScale("PowerBar"));
		act("wait 7", "tap ShieldButton", "tap PowerRefillButton");
		Assert.Equal(0.67f, barScale("PowerBar"), 3);
		Assert.Equal("0", text("HudGems"));
		noErrors();
	}

	[Fact]
	public void pauseFreezesTheLevelAndQuitGoesToTheMenu()
	{
		playLevel(2);
		Transform shark = enemies()[0].transform;
		act("tap PauseButton");
		Assert.True(canTap("ResumeButton"));
		Assert.False(canTap("ShieldButton"));
		Vector3 at = shark.position;
		act("wait 2");
		Assert.Equal(at, shark.position);
		act("tap ResumeButton", "wait 0.2");
		Assert.True(canTap("ShieldButton"));
		Assert.NotEqual(at, shark.position);
		Assert.True(waitFor(() => health() < 100f, 15));
		act("tap PauseButton", "tap QuitButton", "wait 0.5");
		Assert.True(canTap("PlayButton"));
		Assert.Equal(1f, Time.timeScale);
		// The bite before Quit is not counted in the next level: a win without a hit is untouchable.
		act("tap StoreButton", "tap StorePlayButton", "wait 3");
		Assert.True(waitFor(() => enemies().Length == 2, 10));
		act("tap AirStrikeButton");
		Assert.True(waitFor(() => canTap("NextLevelButton"), 6));
		Assert.Equal(1, PreferenceManager.getUntouchable());
		noErrors();
	}
}
