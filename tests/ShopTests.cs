using UnityEngine;
using Xunit;

public class ShopTests : MenuTest
{
	// Billing answers unpaid: every offer and remove-ads ends in a failed purchase.
	[Fact]
	public void shopShowsBalancesAndOffersStayUnpaid()
	{
		PreferenceManager.setStoreTutorialShown();
		act("wait 1");
		Assert.True(logged("billingSupportedEvent") && logged("queryInventorySucceededEvent. total purchases: 0"));
		act("tap CashPlusButton");
		Assert.Equal("10", text("ShopGems"));
		Assert.Equal("1000", text("ShopCash"));
		for (int i = 1; i <= 10; i++)
			Assert.True(canTap("Offer" + i) == (i > 5), "Offer" + i);
		for (int i = 6; i <= 10; i++)
			act("tap Offer" + i);
		act("tap BuyGemsButton");
		for (int i = 1; i <= 10; i++)
			Assert.True(canTap("Offer" + i) == (i <= 5), "Offer" + i);
		for (int i = 1; i <= 5; i++)
			act("tap Offer" + i);
		act("tap RemoveAdsButton");
		Assert.Equal(11, count("purchaseFailedEvent"));
		Assert.Equal(PreferenceManager.START_GEMS, PreferenceManager.getPlayerCoins());
		Assert.Equal(PreferenceManager.START_CASH, PreferenceManager.getPlayerCash());
		Assert.False(PreferenceManager.AdsRemoved);
		act("tap ShopCloseButton");
		Assert.False(canTap("ShopCloseButton"));
		Assert.True(canTap("PlayButton"));
		// Opened again after a volt upgrade of 7 gems, the shop shows the balances of now.
		act("tap StoreButton", "tap ShipButton", "tap VoltTab", "tap UpgradeHealthButton", "tap GemsPlusButton");
		Assert.Equal("3", text("ShopGems"));
		noErrors();
	}

	// InAppHandler: cdh0001 gives 25 gems, cdh0006 40000 cash, cdh.noads removes the ads; each purchase once.
	[Fact]
	public void shopCreditsOnlyPurchasesTheTestSets()
	{
		act("wait 1");
		GoogleIAB.setTestPurchase(InAppHandler.InAppID_Coins1);
		GoogleIAB.setTestPurchase(InAppHandler.InAppID_Cash1);
		GoogleIAB.setTestPurchase(InAppHandler.InAppID_AdRemoval);
		act("tap GemsPlusButton", "tap Offer1", "tap Offer1", "tap Offer2");
		Assert.Equal(35, PreferenceManager.getPlayerCoins());
		Assert.Equal("35", text("ShopGems"));
		act("tap BuyCashButton", "tap Offer6", "tap Offer7");
		Assert.Equal(41000, PreferenceManager.getPlayerCash());
		Assert.Equal("41000", text("ShopCash"));
		Assert.Equal(3, count("purchaseFailedEvent"));
		act("tap RemoveAdsButton");
		Assert.True(PreferenceManager.AdsRemoved);
		Assert.True(logged("hide AdMob banner"));
		act("tap ShopCloseButton", "wait 1.5");
		Assert.Equal("35", text("Gems"));
		Assert.Equal("41000", text("Cash"));
		noErrors();
	}

	// Purchases owned from before are restored when billing starts: ads stay off, gems are credited once.
	[Fact]
	public void billingRestoresOwnedPurchasesAtLaunch()
	{
		GoogleIAB.setTestPurchase(InAppHandler.InAppID_AdRemoval);
		GoogleIAB.setTestPurchase(InAppHandler.InAppID_Coins2);
		act("wait 1");
		Assert.True(PreferenceManager.AdsRemoved);
		Assert.Equal(PreferenceManager.START_GEMS + 75, PreferenceManager.getPlayerCoins());
		Assert.True(logged("consumePurchaseSucceededEvent"));
		Assert.Equal("85", text("Gems"));
		noErrors();
	}
}
