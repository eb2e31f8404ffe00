/*
 * Each test drives the game from a fresh install through the launch and the menus with scripted
 * actions, then checks the loaded scene, the labels, which buttons can be tapped, the saved
 * preferences and lines in the debug log. MenuTest adds a log-line counter and a way into the
 * store. Preferences a test needs are set before its first act call, because that call starts the
 * game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menus around the level, as the player finds them: helpers for the labels and panels shown.
public abstract class MenuTest : GameTest
{
	/// <summary>
	/// Counts the log lines holding the text, where logged only says whether any does, so tests can
	/// tell one ad show from two.
	/// </summary>
	protected static int count(string line)
	{
		return Debug.History.Count(l => l.Contains(line));
	}

	// The store from the main menu, its tutorial done on an earlier visit.
	protected void openStore()
	{
		// Set before act, so the store opens without its tutorial when the game starts.
		PreferenceManager.setStoreTutorialShown();
		act("wait 1", "tap StoreButton");
	}
}

public class LaunchAndMenuTests : MenuTest
{
	[Fact]
	public void launchShowsAdsAndBannerThenMenus()
	{
		// With no actions, act only starts the game, which stays on Splash until some game time
		// passes.
		act();
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(logged("show PlayHaven content game_launch"));
		act("wait 0.05");
		Assert.Equal("Splash", Application.loadedLevelName);
		// The switch to Menus comes between 0.05 and 0.15 seconds after the start.
		act("wait 0.1");
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.True(logged("AdMob banner loaded") && logged("show AdMob banner"));
		Assert.True(canTap("PlayButton") && canTap("StoreButton"));
		Assert.Equal("1000", text("Cash"));
		Assert.Equal("10", text("Gems"));
		noErrors();
	}

	[Fact]
	public void backKeyInMenusShowsInterstitialThenQuits()
	{
		// The first Escape only shows the interstitial; the app quits on the second.
		act("wait 1", "key Escape");
		Assert.True(logged("show AdMob interstitial"));
		Assert.False(Application.isQuitting);
		act("key Escape");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void backKeyClosesStoreShopAndLevelMap()
	{
		openStore();
		act("key Escape");
		Assert.False(canTap("GunsButton"));
		act("tap CashPlusButton", "key Escape");
		Assert.False(canTap("ShopCloseButton"));
		act("tap PlayButton", "wait 1", "key Escape");
		Assert.False(canTap("Level1"));
		Assert.True(canTap("PlayButton"));
		Assert.False(Application.isQuitting);
		noErrors();
	}

	// GameState waits 25 s for the launch ads, then a pause arms it and every other resume shows the ad.
	[Fact]
	public void resumeAfterTwentyFiveSecondsShowsResumeAd()
	{
		act("wait 1", "pause", "resume", "pause", "resume");
		Assert.Equal(0, count("game_resume"));
		// Of the two later pause and resume pairs only one shows the ad, so the count goes from 1
		// to 2.
		act("wait 25", "pause", "resume");
		Assert.Equal(1, count("game_resume"));
		act("pause", "resume", "pause", "resume");
		Assert.Equal(2, count("game_resume"));
	}

	[Fact]
	public void menuSignsInAndShowsPlayServices()
	{
		act("wait 1");
		Assert.False(Social.localUser.authenticated);
		act("tap SignInButton");
		Assert.True(PreferenceManager.HasLogIn);
		Assert.False(canTap("SignInButton"));
		act("tap LeaderboardButton", "tap AchievementsButton");
		Assert.True(logged("Social: leaderboard screen") && logged("Social: achievements screen"));
		act("tap PlayButton");
		Assert.True(canTap("Level1") && canTap("TopBarBack"));
		noErrors();
	}

	[Fact]
	public void menuSignsInSilentlyWhenSignedInBefore()
	{
		// Set before the game starts, so the menu signs in at launch without a tap.
		PreferenceManager.HasLogIn = true;
		act("wait 1");
		Assert.True(Social.localUser.authenticated);
		Assert.False(canTap("SignInButton"));
	}

	[Fact]
	public void levelMapOpensStoreFromCurrentLevelAndGoesBack()
	{
		PreferenceManager.setStoreTutorialShown();
		act("wait 1", "tap PlayButton", "wait 1", "tap Level1");
		Assert.True(canTap("GunsButton") && canTap("StorePlayButton"));
		act("tap TopBarBack");
		Assert.False(canTap("GunsButton"));
		Assert.True(canTap("Level1"));
		act("tap TopBarBack");
		Assert.False(canTap("Level1") || canTap("TopBarBack"));
		// The back key takes the same steps: the store, then the map, and the menu stays.
		act("tap PlayButton", "wait 1", "tap Level1", "key Escape");
		Assert.True(canTap("Level1"));
		act("key Escape", "wait 1");
		Assert.False(canTap("Level1") || logged("show AdMob interstitial"));
		noErrors();
	}

	// LevelSelection: 15 levels on the map, higher numbers wrap (16 is 1, 30 is 15).
	[Fact]
	public void levelMapMarksOnlyCurrentLevelAndWrapsPastFifteen()
	{
		act("wait 1");
		// Each case pairs a saved level number with the map button expected to be tappable.
		int[][] cases = { new[] { 7, 7 }, new[] { 15, 15 }, new[] { 16, 1 }, new[] { 30, 15 }, new[] { 31, 1 } };
		foreach (int[] c in cases)
		{
			PreferenceManager.setLevelNumber(c[0]);
			act("tap PlayButton", "wait 1");
			for (int i = 1; i <= 15; i++)
				Assert.True(canTap("Level" + i) == (i == c[1]), "level " + c[0] + ": Level" + i);
			// The Dot marker hangs under the current level's button.
			Assert.Equal("Level" + c[1], GameObject.Find("Dot").transform.parent.name);
			// Back to the main menu, so the next Play tap opens the map again with the next saved
			// level.
			act("tap TopBarBack");
		}
	}
}
