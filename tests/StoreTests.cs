/*
 * Checks the store reached from the menu: buying and selecting guns, the growing prices of gun,
 * health, volt and special upgrades, the shop that opens when cash or gems run short, the energy
 * Play spends, and the first-visit tutorial. Most tests change saved balances, energy or flags
 * before the first act call starts the game, then tap buttons and compare label texts with the
 * balances saved in PreferenceManager. The price lists are worked out from each upgrade's base
 * price and factor, rounded up at every step, so they move together with those constants.
 */
using UnityEngine;
using Xunit;

public class StoreTests : MenuTest
{
	[Fact]
	public void storeBuysGunWithGemsAndSelectsIt()
	{
		// The ten gems of a fresh install plus 140 make 150; gun 2 costs 100, which leaves the 50
		// read below.
		PreferenceManager.incrementPlayerCoins(140);
		openStore();
		act("tap GunsButton");
		Assert.Equal(STATCONSTANTS.gunNames[0], text("GunTitle"));
		Assert.True(shown("SelectedSprite"));
		Assert.False(canTap("GunLeftButton") || canTap("SelectGunButton"));
		act("tap GunRightButton");
		Assert.Equal(STATCONSTANTS.gunNames[1], text("GunTitle"));
		Assert.Equal("100", text("GunPrice"));
		Assert.True(shown("LockSprite") && canTap("BuyGunButton"));
		Assert.False(canTap("SelectGunButton") || canTap("UpgradeGunButton"));
		act("tap BuyGunButton", "wait 1");
		// Preferences count guns from 1 while gunNames counts from 0, so gunNames[1] is gun 2.
		Assert.True(PreferenceManager.getIsGunUnLocked(2));
		Assert.Equal("50", text("Gems"));
		Assert.False(shown("LockSprite") || canTap("BuyGunButton"));
		// The damage price is the displayed gun's when its panel opens again or is stepped back to.
		act("tap PrevButton", "tap GunsButton");
		Assert.Equal("800", text("GunDamageCost"));
		act("tap NextButton", "tap PrevButton");
		Assert.Equal("800", text("GunDamageCost"));
		act("tap SelectGunButton");
		Assert.Equal(2, PreferenceManager.getSelectedGun());
		Assert.True(shown("SelectedSprite"));
		act("tap GunLeftButton");
		Assert.False(shown("SelectedSprite"));
		Assert.True(canTap("SelectGunButton"));
		for (int i = 1; i < 8; i++)
			act("tap GunRightButton");
		Assert.Equal(STATCONSTANTS.gunNames[7], text("GunTitle"));
		Assert.False(canTap("GunRightButton"));
		noErrors();
	}

	// Gun 1: base 600 cash, each price ceil(last * 1.5); ten steps of (12 - 6) / 10 damage reach the cap.
	[Fact]
	public void storeUpgradesGunDamageWithRisingPricesUpToCap()
	{
		PreferenceManager.incrementPlayerCash(99000);
		openStore();
		act("tap GunsButton");
		// Each price is the last one times 1.5, rounded up: 2025 * 1.5 = 3037.5 gives 3038, and
		// 15381 * 1.5 = 23071.5 gives 23072.
		int[] prices = { 600, 900, 1350, 2025, 3038, 4557, 6836, 10254, 15381, 23072 };
		int cash = 100000;
		foreach (int price in prices)
		{
			Assert.Equal(price.ToString(), text("GunDamageCost"));
			act("tap UpgradeGunButton");
			cash -= price;
			Assert.Equal(cash, PreferenceManager.getPlayerCash());
		}
		Assert.Equal(STATCONSTANTS.GunMaxDamage[0], PreferenceManager.getGunDamage(1));
		// Ten steps of 0.6 from a damage of 6 make 12.
		Assert.Equal("12", text("CurrentDamage"));
		Assert.True(shown("FullyUpgradedDamage"));
		// At the cap a further tap takes no cash and opens no shop.
		act("tap UpgradeGunButton");
		Assert.Equal(cash, PreferenceManager.getPlayerCash());
		Assert.False(canTap("ShopCloseButton"));
		noErrors();
	}

	// Health: 100 cash, then ceil(last * 1.2), +10 each; volt: 7 gems, then ceil(last * 1.15), +5 each.
	[Fact]
	public void storeUpgradesHealthWithCashAndVoltWithGems()
	{
		PreferenceManager.incrementPlayerCoins(90);
		openStore();
		act("tap ShipButton");
		foreach (int price in new[] { 100, 120, 144 })
		{
			Assert.Equal(price.ToString(), text("HealthUpgradeCost"));
			act("tap UpgradeHealthButton");
		}
		// 144 * 1.2 = 172.8, rounded up to 173.
		Assert.Equal("173", text("HealthUpgradeCost"));
		act("wait 1");
		// Three steps of 10 from 100 make 130, and 100 + 120 + 144 = 364 cash is spent.
		Assert.Equal("130", text("CurrentHealth"));
		Assert.Equal("140", text("NextHealth"));
		Assert.Equal(130, PreferenceManager.getPlayerHealth());
		Assert.Equal(1000 - 364, PreferenceManager.getPlayerCash());
		// The volt tab reuses the health panel's labels and button, so HealthUpgradeCost now shows
		// gem prices.
		act("tap VoltTab");
		Assert.Equal("Volt Level", text("HealthVoltTitle"));
		// 7 * 1.15 = 8.05 rounds up to 9, 9 * 1.15 = 10.35 to 11, and 11 * 1.15 = 12.65 to 13; 7 +
		// 9 + 11 = 27 gems are spent.
		foreach (int price in new[] { 7, 9, 11 })
		{
			Assert.Equal(price.ToString(), text("HealthUpgradeCost"));
			act("tap UpgradeHealthButton");
		}
		Assert.Equal("13", text("HealthUpgradeCost"));
		// Three steps of 5 from 100 power make 115.
		Assert.Equal(115, PreferenceManager.getPlayerPower());
		Assert.Equal(100 - 27, PreferenceManager.getPlayerCoins());
		Assert.Equal(1000 - 364, PreferenceManager.getPlayerCash());
		noErrors();
	}

	// Gems: shield 9 then ceil(last * 1.2), air strike 11 then * 1.19, laser 13 then * 1.18; one level each.
	[Fact]
	public void storeUpgradesShieldAirStrikeAndLaserWithGems()
	{
		PreferenceManager.incrementPlayerCoins(990);
		openStore();
		act("tap SpecialButton");
		string[] tabs = { "ShieldTab", "AirStrikeTab", "LaserTab" };
		// Rounded up at each step: shield 9 * 1.2 = 10.8 gives 11, air strike 11 * 1.19 = 13.09
		// gives 14, laser 13 * 1.18 = 15.34 gives 16.
		int[][] prices = { new[] { 9, 11, 14 }, new[] { 11, 14, 17 }, new[] { 13, 16, 19 } };
		int gems = 1000;
		for (int t = 0; t < 3; t++)
		{
			act("tap " + tabs[t]);
			for (int i = 0; i < 2; i++)
			{
				Assert.Equal(prices[t][i].ToString(), text("SpecialUpgradeCost"));
				act("tap UpgradeSpecialButton");
				gems -= prices[t][i];
			}
			Assert.Equal(prices[t][2].ToString(), text("SpecialUpgradeCost"));
			act("wait 1");
			Assert.Equal("3", text("CurrentSpecial"));
		}
		Assert.Equal(gems, PreferenceManager.getPlayerCoins());
		Assert.Equal(3, PreferenceManager.getShieldLevel());
		Assert.Equal(3, PreferenceManager.getAirStrikeLevel());
		Assert.Equal(3, PreferenceManager.getLaserLevel());
		noErrors();
	}

	// Short of cash the cash offers open, short of gems the gems offers; nothing is bought.
	[Fact]
	public void storeOpensShopWhenMoneyIsShort()
	{
		// These leave 50 cash and 5 gems, less than any price the cases try: 100 gems for gun 2,
		// 600 and 100 cash for gun damage and health, 7 to 13 gems for volt and the specials.
		PreferenceManager.decrementPlayerCash(950);
		PreferenceManager.decrementPlayerCoins(5);
		openStore();
		// Each case lists the taps to make, ending with the buy or upgrade button, and last the
		// offer expected to open: Offer1 heads the gems offers, Offer6 the cash ones. Cases go on
		// from the panel the previous one left, so the second steps back from gun 2 to gun 1.
		string[][] cases = {
			new[] { "GunsButton", "GunRightButton", "BuyGunButton", "Offer1" },
			new[] { "GunLeftButton", "UpgradeGunButton", "Offer6" },
			new[] { "NextButton", "HealthTab", "UpgradeHealthButton", "Offer6" },
			new[] { "VoltTab", "UpgradeHealthButton", "Offer1" },
			new[] { "NextButton", "ShieldTab", "UpgradeSpecialButton", "Offer1" },
			new[] { "AirStrikeTab", "UpgradeSpecialButton", "Offer1" },
			new[] { "LaserTab", "UpgradeSpecialButton", "Offer1" } };
		foreach (string[] c in cases)
		{
			string offer = c[c.Length - 1];
			for (int i = 0; i < c.Length - 1; i++)
				act("tap " + c[i]);
			Assert.True(canTap(offer), c[c.Length - 2]);
			// The other group's first offer must be hidden, so only one kind of offer opens.
			Assert.False(canTap(offer == "Offer1" ? "Offer6" : "Offer1"), c[c.Length - 2]);
			act("tap ShopCloseButton");
		}
		Assert.Equal(50, PreferenceManager.getPlayerCash());
		Assert.Equal(5, PreferenceManager.getPlayerCoins());
		Assert.False(PreferenceManager.getIsGunUnLocked(2));
		noErrors();
	}

	[Fact]
	public void storeStepsThroughPanelsAndGoesBackToMenus()
	{
		PreferenceManager.setStoreTutorialShown();
		// Reaches the store through the level map rather than the menu's StoreButton, with its
		// tutorial already shown.
		act("wait 1", "tap PlayButton", "wait 1", "tap Level1", "tap GunsButton", "tap NextButton");
		Assert.True(canTap("UpgradeHealthButton"));
		Assert.False(canTap("UpgradeGunButton"));
		act("tap NextButton");
		Assert.True(canTap("UpgradeSpecialButton"));
		Assert.False(canTap("UpgradeHealthButton"));
		act("tap PrevButton", "tap PrevButton");
		Assert.True(canTap("UpgradeGunButton"));
		act("tap PrevButton");
		Assert.True(canTap("GunsButton"));
		Assert.False(canTap("UpgradeGunButton"));
		act("tap StoreBackButton");
		Assert.Equal("Menus", Application.loadedLevelName);
		// Back goes to the main menu, not to the level map the store was entered from.
		Assert.False(canTap("StoreBackButton") || canTap("Level1") || canTap("TopBarBack"));
		Assert.True(canTap("PlayButton"));
		noErrors();
	}

	[Fact]
	public void storePlayConsumesEnergyAndLoadsLevel()
	{
		openStore();
		GameObject bar = GameObject.Find("EnergyBar");
		// The energy share one play leaves, as a fraction of MAX_ENERGY.
		float left = 1f - (float)EnergyHandler.ENERGY_PER_LEVEL / EnergyHandler.MAX_ENERGY;
		act("tap StorePlayButton", "wait 0.25");
		Assert.Equal(left, EnergyHandler.Instance.getEnergyInPercent());
		Assert.True(bar.transform.localScale.y > 2.5f);
		// Neither a store button nor the back key stops the level from loading.
		act("tap GunsButton", "key Escape");
		Assert.False(canTap("UpgradeGunButton"));
		act("wait 0.45");
		// The bar shrinks to the new share within 0.7 seconds of the tap.
		Assert.Equal(left, bar.transform.localScale.x, 2);
		act("wait 0.5");
		Assert.Equal("New_Swamp", Application.loadedLevelName);
		Assert.Equal(left, EnergyHandler.Instance.getEnergyInPercent());
		noErrors();
	}

	// Play needs ENERGY_PER_LEVEL (20) energy; the warning refills it for 10 gems, or opens the gems shop.
	[Fact]
	public void storeWarnsOfLowEnergyAndRefillsForTenGems()
	{
		// Five plays' worth of energy empties the bar, as the zero scale shows.
		for (int i = 0; i < 5; i++)
			EnergyHandler.Instance.consumeEnergyForLevel();
		openStore();
		Assert.Equal(0f, GameObject.Find("EnergyBar").transform.localScale.x);
		act("tap StorePlayButton", "wait 2");
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.True(canTap("RefillEnergyButton"));
		act("tap CancelEnergyButton");
		Assert.False(canTap("RefillEnergyButton"));
		Assert.Equal(0f, EnergyHandler.Instance.getEnergyInPercent());
		act("tap StorePlayButton", "tap RefillEnergyButton");
		Assert.Equal(1f, EnergyHandler.Instance.getEnergyInPercent());
		// The refill takes the ten gems of a fresh install, leaving 0.
		Assert.Equal(0, PreferenceManager.getPlayerCoins());
		Assert.Equal(1f, GameObject.Find("EnergyBar").transform.localScale.x);
		Assert.False(canTap("RefillEnergyButton"));
		for (int i = 0; i < 5; i++)
			EnergyHandler.Instance.consumeEnergyForLevel();
		// With no gems left the refill opens the gems offers instead, and energy stays empty.
		act("tap StorePlayButton", "tap RefillEnergyButton");
		Assert.True(canTap("Offer1"));
		Assert.Equal(0f, EnergyHandler.Instance.getEnergyInPercent());
		noErrors();
	}

	[Fact]
	public void storeTutorialGuidesGunAndShieldUpgradeOnFirstVisit()
	{
		act("wait 1", "tap StoreButton");
		Assert.True(canTap("WelcomeContinueButton"));
		Assert.False(canTap("StoreBackButton") || canTap("StorePlayButton"));
		act("tap WelcomeContinueButton", "tap UpgradeGunContinueButton", "tap GunsButton");
		Assert.True(canTap("UpgradeGunButton"));
		Assert.False(canTap("GunRightButton"));
		act("tap UpgradeGunButton");
		Assert.Equal(PreferenceManager.START_CASH - 600, PreferenceManager.getPlayerCash());
		Assert.False(canTap("UpgradeGunButton"));
		act("tap GunUpgradedContinueButton", "tap NextButton", "tap NextButton");
		Assert.True(canTap("UpgradeSpecialButton"));
		Assert.False(canTap("UpgradeHealthButton"));
		act("tap UpgradeShieldContinueButton", "tap UpgradeSpecialButton");
		Assert.Equal(PreferenceManager.START_GEMS - 9, PreferenceManager.getPlayerCoins());
		act("tap ShieldUpgradedContinueButton");
		// The flag is still unset after the shield upgrade; the done button sets it.
		Assert.False(PreferenceManager.getStoreTutorialShown());
		act("tap TutorialDoneButton");
		Assert.True(PreferenceManager.getStoreTutorialShown());
		Assert.True(canTap("StoreBackButton") && canTap("StorePlayButton"));
		act("tap StoreBackButton", "tap StoreButton");
		Assert.False(canTap("WelcomeContinueButton"));
		Assert.True(canTap("StoreBackButton"));
		noErrors();
	}

	// Neither the back key nor the top bar's back leaves the store while its tutorial runs.
	[Fact]
	public void storeTutorialHoldsBackUntilDone()
	{
		act("wait 1", "tap PlayButton", "wait 1", "tap Level1", "key Escape", "tap TopBarBack");
		Assert.True(canTap("WelcomeContinueButton"));
		noErrors();
	}
}
