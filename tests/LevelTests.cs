/*
 * Plays whole levels through the game's own screens and checks what each leaves in the saved
 * preferences: the first-run tutorial of level 1, the win and fail screens, and the boss and
 * soldier levels. Most tests enter through LevelTest.playLevel and let time run with waitFor in
 * 0.1-second steps until a shark count, a button or a log line appears, while the tutorial tests
 * tap through the menus from a fresh install. Sharks are cleared with the air strike and missile
 * buttons or by dragging the guns onto them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : LevelTest
{
	[Fact]
	public void tutorialLevelTeachesStepByStepAndCompletes()
	{
		// On a fresh install Level1 first runs the store tutorial, so its continue and upgrade
		// taps come before StorePlayButton loads the level.
		act("wait 0.5", "tap PlayButton", "tap Level1", "tap WelcomeContinueButton", "tap UpgradeGunContinueButton",
			"tap GunsButton", "tap UpgradeGunButton", "tap GunUpgradedContinueButton", "tap UpgradeShieldContinueButton",
			"tap NextButton", "tap NextButton", "tap UpgradeSpecialButton", "tap ShieldUpgradedContinueButton",
			"tap TutorialDoneButton", "tap StorePlayButton", "wait 2");
		Assert.True(canTap("GameWelcomeButton"));
		Assert.Equal(0f, Time.timeScale);
		act("tap GameWelcomeButton", "wait 3.5");
		Assert.True(canTap("MoveContinueButton"));
		Assert.False(canTap("ShieldButton"));
		act("tap MoveContinueButton", "wait 9");
		Assert.Equal("3", text("HudEnemies"));
		Assert.True(canTap("RogerThatButton"));
		// A drag of -6 turns the view to the left, to 335 degrees as GameplayTests measures it.
		act("tap RogerThatButton", "drag -6 0", "wait 13");
		// Bullets can't stop the third shark: only the missile button is unlocked.
		Assert.Equal("2", text("HudEnemies"));
		Assert.True(canTap("MissileButton"));
		Assert.False(canTap("AirStrikeButton"));
		act("tap MissileButton", "wait 6");
		Assert.True(canTap("KillShotContinueButton"));
		// The drag of 6 turns the view right; without it the kill shot is missed, which is the
		// case the next test plays.
		act("tap KillShotContinueButton", "drag 6 0", "wait 20");
		Assert.True(logged("Kill Shot"));
		Assert.True(canTap("TutorialCompleteButton"));
		Assert.True(PreferenceManager.getGameTutorialShown());
		act("tap TutorialCompleteButton", "wait 3");
		Assert.True(canTap("NextLevelButton"));
		// StatLevel shows the level just played, while the saved level number has already moved on
		// to 2.
		Assert.Equal("1", text("StatLevel"));
		Assert.Equal(2, PreferenceManager.getLevelNumber());
		noErrors();
	}

	[Fact]
	public void missedTutorialKillShotFailsTheLevelAndRetryReplaysTheTutorial()
	{
		PreferenceManager.setStoreTutorialShown();
		// The same taps as the full tutorial but with no drag of 6 before the last wait, so nobody
		// shoots the kill shot.
		act("wait 0.5", "tap PlayButton", "tap Level1", "tap StorePlayButton", "wait 2", "tap GameWelcomeButton", "wait 3.5",
			"tap MoveContinueButton", "wait 9", "tap RogerThatButton", "drag -6 0", "wait 13", "tap MissileButton", "wait 6",
			"tap KillShotContinueButton", "wait 30");
		// The game stays paused under the fail screen: the guns don't take the shark and end the tutorial.
		Assert.True(canTap("RetryButton"));
		// The flag stays unset after the failure, which is why Retry starts the tutorial again
		// from its welcome dialog.
		Assert.False(PreferenceManager.getGameTutorialShown());
		Assert.Equal("1", text("StatLevel"));
		Assert.True(logged("Level1:Failure"));
		act("tap RetryButton", "wait 3");
		Assert.True(canTap("GameWelcomeButton"));
		noErrors();
	}

	[Fact]
	public void winScreenPaysRewardsAndNextPlaysTheNextLevel()
	{
		PreferenceManager.updatePlayerXP(80);
		playLevel(2);
		// Once two sharks are out, one air strike finishes the level before any bite, so the
		// untouchable count below is 1.
		Assert.True(waitFor(() => enemies().Length == 2, 10));
		act("tap AirStrikeButton");
		Assert.True(waitFor(() => canTap("NextLevelButton"), 6));
		Assert.True(shown("WinText"));
		Assert.False(canTap("RetryButton"));
		Assert.Equal("2", text("StatLevel"));
		Assert.Equal("150", text("StatScore"));
		// Completion and good health: 2 + 2 gems; cash: the kill bonus and 500 to 700.
		Assert.Equal("4", text("RewardGems"));
		int cash = int.Parse(text("RewardCash"));
		Assert.InRange(cash - Constants.killBonus, STATCONSTANTS.MIN_LIMIT, STATCONSTANTS.MAX_LIMIT);
		Assert.Equal(1000 + cash, PreferenceManager.getPlayerCash());
		// Fourteen gems are the ten of a fresh install plus the reward's four.
		Assert.Equal(14, PreferenceManager.getPlayerCoins());
		// Three kills of 10 XP cross level 0's 100.
		Assert.Equal(110, PreferenceManager.getPlayerXP());
		Assert.Equal(1, PreferenceManager.getXpLevel());
		Assert.Equal(1, PreferenceManager.getUntouchable());
		act("wait 5");
		Assert.Equal(3, PreferenceManager.getLevelNumber());
		act("tap NextLevelButton", "wait 2.5");
		Assert.Equal("Level:3", text("HudLevel"));
		Assert.Equal("6", text("HudEnemies"));
		Assert.Single(enemies());
		noErrors();
	}

	[Fact]
	public void failPaysTheKillBonusRetryCostsEnergyAndEveryThirdEndAsksForARating()
	{
		playLevel(3);
		// Three ends are played because the rating prompt comes only on the third, as the check on
		// RateButton requires.
		for (int end = 1; end <= 3; end++)
		{
			// The air strike takes the green and gray sharks; nobody shoots the last one's kill shot.
			Assert.True(waitFor(() => enemies().Length == 2 && find<GraySharkScript>() != null, 10));
			act("tap AirStrikeButton");
			// A shield does not stop the kill shot.
			Assert.True(waitFor(() => Time.timeScale == 0.1f, 30));
			act("tap ShieldButton");
			Assert.True(waitFor(() => canTap("RetryButton"), 8));
			Assert.Equal("0", text("RewardGems"));
			Assert.Equal(Constants.killBonus.ToString(), text("RewardCash"));
			// The game stays paused behind the fail screen: the level stays lost and the player dies once.
			float dead = health();
			act("wait 5");
			Assert.Equal(dead, health());
			Assert.Equal(end, Debug.History.Count(l => l == "Player died"));
			// The stats animate in real time up to the ad at their end.
			Assert.Equal(end, Debug.History.Count(l => l.EndsWith("LevelWinFail")));
			Assert.True(shown("FailText"));
			Assert.False(canTap("NextLevelButton"));
			Assert.Equal(3, PreferenceManager.getLevelNumber());
			// Each play costs a fifth of the energy bar: the first through playLevel, the second
			// through Retry, the third through the level map, so after end 3 the bar stands at 1 -
			// 0.6 = 0.4.
			Assert.Equal(1f - 0.2f * end, barScale("EnergyBar"), 3);
			Assert.Equal(end == 3, canTap("RateButton"));
			// Retry, or Play in the store of the fail screen's level map, plays the level again.
			if (end == 1)
				act("tap RetryButton", "wait 0.5");
			if (end == 2)
				act("tap LevelMapButton", "tap Level3", "tap StorePlayButton", "wait 3");
		}
		act("tap LaterButton", "tap HomeButton", "wait 0.5");
		Assert.True(canTap("PlayButton"));
		noErrors();
	}

	[Fact]
	public void bossComesLastThroughItsWaypointsAndTheLevelEndsOnce()
	{
		playLevel(5);
		Assert.True(waitFor(() => enemies().Length == 2, 10));
		act("tap AirStrikeButton");
		Assert.True(waitFor(() => text("HudEnemies") == "1", 3));
		// The HUD count of one is the boss still to come, since none is in the scene yet.
		Assert.Null(find<BossSharkScript>());
		BossSharkScript boss = null;
		Assert.True(waitFor(() => (boss = find<BossSharkScript>()) != null, 8));
		Vector3 wayPoint = GameObject.Find("WayPoint1").transform.position;
		float nearest = float.MaxValue;
		// The nearest distance to WayPoint1 is sampled every 0.1 seconds while the boss lives;
		// under 0.5 shows its path led through that point.
		Assert.True(waitFor(() => { nearest = Mathf.Min(nearest, Vector3.Distance(boss.transform.position, wayPoint)); return !boss.sharkAlive(); }, 10));
		Assert.True(nearest < 0.5f);
		Assert.True(waitFor(() => canTap("NextLevelButton"), 10));
		// Completion, good health and the boss: 2 + 2 + 4 gems.
		Assert.Equal("8", text("RewardGems"));
		act("wait 5");
		// One past level 5, not two, shows the win was counted once.
		Assert.Equal(6, PreferenceManager.getLevelNumber());
		noErrors();
	}

	[Fact]
	public void bossKilledOnItsWayUnderTheShipBitesNoMore()
	{
		playLevel(5);
		Assert.True(waitFor(() => enemies().Length == 2, 10));
		// The wide drag turns the guns away, so the boss is not shot and keeps going until it logs
		// its way under the ship.
		act("tap AirStrikeButton", "wait 3", "drag 30 0");
		Assert.True(waitFor(() => logged("Go under ship"), 25));
		act("tap AirStrikeButton", "tap MissileButton");
		Assert.True(waitFor(() => text("HudEnemies") == "0", 2));
		float left = health();
		act("wait 8");
		Assert.Equal(left, health());
		noErrors();
	}

	[Fact]
	public void soldierWalksUpAndShootsUntilAnAirStrikeKillsIt()
	{
		playLevel(4);
		Assert.True(waitFor(() => enemies().Length == 2 && find<GraySharkScript>() != null, 10));
		act("tap AirStrikeButton");
		EnemySoldierScript soldier = null;
		Assert.True(waitFor(() => (soldier = find<EnemySoldierScript>()) != null, 10));
		// The two black sharks after it are shot as they come: left, then right.
		Assert.True(waitFor(() => enemies().Length == 2, 5));
		// Each drag of 6 is undone by the next one in the other direction, so the view is back
		// straight ahead after the left shark and again after the right one.
		act("drag -6 0");
		Assert.True(waitFor(() => enemies().Length == 1, 3));
		act("drag 6 0");
		Assert.True(waitFor(() => enemies().Length == 2, 5));
		act("drag 6 0");
		Assert.True(waitFor(() => enemies().Length == 1, 3));
		act("drag -6 0");
		Assert.True(waitFor(() => health() < 100f, 10));
		Assert.Equal(100f - soldier.cannonScript.damage, health());
		Assert.Equal("soldierFiring", soldier.anim.clip.name);
		// The soldier is firing from 25 to 40 units away from the player.
		Assert.InRange(Vector3.Distance(soldier.transform.position, find<PlayerScript>().transform.position), 25f, 40f);
		int bonus = Constants.killBonus;
		act("tap AirStrikeButton");
		Assert.True(waitFor(() => soldier.tag == "dead", 2));
		Assert.InRange(Constants.killBonus - bonus, 5, 7);
		Assert.Equal("soldierDieFront", soldier.anim.clip.name);
		Assert.Equal("0", text("HudEnemies"));
		float left = health();
		Assert.True(waitFor(() => !soldier.gameObject.activeSelf, 4));
		Assert.Equal(left, health());
		Assert.True(canTap("NextLevelButton"));
		noErrors();
	}
}
