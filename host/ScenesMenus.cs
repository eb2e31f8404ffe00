// The scenes around the level: Splash (GameState, billing, Tapjoy), Menus (main menu, top bar, level map,
// store, shop, rate-us) and LoadingScene.
using UnityEngine;

public static partial class Scenes
{
	// GameState stays for the whole run and takes Splash on to Menus after 0.1 s.
	static void splash()
	{
		Build.add<GameState>("GameState");
		Build.add<InAppHandler>("InAppHandler");
		Build.add<CustomTapJoyScript>("TapJoy");
	}

	// The main menu: PlayButton (level map), StoreButton, SignInButton, LeaderboardButton,
	// AchievementsButton; the top bar, store, shop, level map and rate-us dialog.
	static void menus()
	{
		TopBarScript bar = topBar(null);
		shop(null, bar);
		NewStoreScript s = store(null, bar);
		LevelSelection map = levelMap(null, bar, s);
		rateUs(null);

		MainMenu menu = Build.add<MainMenu>("MainMenu");
		GameObject go = menu.gameObject;
		menu.Bar = bar;
		menu.StorePrefab = s.gameObject;
		menu.LevelSelectScreen = map.gameObject;
		Build.button("PlayButton", go, go, "OnPlayButtonPressed");
		Build.button("StoreButton", go, go, "OnStoreButtonPressed");
		menu.SigIn_Btn = Build.button("SignInButton", go, go, "OnLoginPressed").gameObject;
		Build.button("LeaderboardButton", go, go, "OnLeaderBoardPressed");
		Build.button("AchievementsButton", go, go, "OnAchievementsPressed");
	}

	// Goes straight on to New_Swamp.
	static void loading()
	{
		Build.add<SwitchScreenScript>("SwitchScreen");
	}
}
