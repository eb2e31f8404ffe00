// The parts that both Menus and New_Swamp hold: the top bar, the store with its tutorial, the cash and
// gems shop, the rate-us dialog and the level map. Each builder puts its part under parent (null: the
// scene's root) with the inspector wiring a scene file holds; the hidden ones start switched off.
using UnityEngine;

public static partial class Scenes
{
	// The bar named "TopBar": back button (TopBarBack, hidden by the script), energy bar, cash and gems
	// labels, and CashPlusButton / GemsPlusButton into the shop. shop(), store() and levelMap() set its
	// inAppScreen, store and levelSelection.
	public static TopBarScript topBar(GameObject parent)
	{
		GameObject go = Build.obj("TopBar", parent);
		TopBarScript bar = go.AddComponent<TopBarScript>();
		bar.btnBack = Build.button("TopBarBack", go);
		bar.energyBar = Build.obj("EnergyBar", go);
		bar.txtCash = Build.text("Cash", go, "0");
		bar.txtGems = Build.text("Gems", go, "0");
		Build.button("CashPlusButton", go, go, "showCashDirect");
		Build.button("GemsPlusButton", go, go, "showGemsDirect");
		return bar;
	}

	// The cash and gems shop (InAppScreenHandler), hidden: balances ShopGems / ShopCash, tabs
	// BuyCashButton / BuyGemsButton (subscribed by the script), RemoveAdsButton, ShopCloseButton,
	// Offer1..Offer5 (gems panel), Offer6..Offer10 (cash panel). Becomes bar.inAppScreen when bar is given.
	public static InAppScreenHandler shop(GameObject parent, TopBarScript bar)
	{
		GameObject go = Build.hidden(Build.obj("Shop", parent));
		InAppScreenHandler shop = go.AddComponent<InAppScreenHandler>();
		shop.coinCurrency = Build.text("ShopGems", go);
		shop.cashCurrency = Build.text("ShopCash", go);
		Build.button("ShopCloseButton", go, go, "OnClosePressed");
		// The tabs and remove-ads stay on screen: the top bar opens the shop straight on an offer panel.
		shop.btnBuyCash = Build.button("BuyCashButton", go);
		shop.btnBuyCoin = Build.button("BuyGemsButton", go);
		Build.button("RemoveAdsButton", go, go, "removeAdsSelected");
		shop.cashGemPanel = Build.obj("CashGemPanel", go);
		shop.cashGemSubPanel = Build.hidden(Build.obj("CashGemSubPanel", go));
		shop.CoinsPanel = Build.obj("GemsPanel", shop.cashGemSubPanel);
		shop.CashPanel = Build.obj("CashPanel", shop.cashGemSubPanel);
		for (int i = 1; i <= 10; i++)
			Build.button("Offer" + i, i <= 5 ? shop.CoinsPanel : shop.CashPanel, go, "Offer" + i + "Selected");
		if (bar != null)
			bar.inAppScreen = shop;
		return shop;
	}

	// The store (NewStoreScript) with its StoreTutorial, hidden. Main panel: GunsButton, ShipButton,
	// SpecialButton. Gun panel: 8 gun models, GunLeftButton / GunRightButton, BuyGunButton,
	// SelectGunButton, UpgradeGunButton. Ship panel: HealthTab, VoltTab, UpgradeHealthButton. Special
	// panel: ShieldTab, AirStrikeTab, LaserTab, UpgradeSpecialButton. Always: StoreBackButton,
	// StorePlayButton, NextButton, PrevButton; energy dialog: RefillEnergyButton, CancelEnergyButton.
	// Becomes bar.store.
	public static NewStoreScript store(GameObject parent, TopBarScript bar)
	{
		GameObject go = Build.hidden(Build.obj("Store", parent));
		NewStoreScript s = go.AddComponent<NewStoreScript>();
		s.topBar = bar;
		s.StoreMainPanel = Build.add<AnimateTweenUsingPositionArray>("StoreMainPanel", go);
		s.StoreMainPanel.positions = new Vector3[] { Vector3.zero, new Vector3(0f, 600f, 0f) };
		GameObject root = s.StoreMainPanel.gameObject;

		s.panelMain = Build.obj("StoreMain", root);
		s.btnGunUpgrade = Build.button("GunsButton", s.panelMain);
		s.btnShipUpgrade = Build.button("ShipButton", s.panelMain);
		s.btnSpecialupgrade = Build.button("SpecialButton", s.panelMain);

		GameObject gun = s.panelGunUpgrade = Build.hidden(Build.obj("GunPanel", root));
		s.txtGunTitle = Build.text("GunTitle", gun, STATCONSTANTS.gunNames[0]);
		s.GunsModelParent = Build.obj("GunModels", gun);
		s.GunsModelArray = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			s.GunsModelArray[i] = Build.obj("GunModel" + (i + 1), s.GunsModelParent);
			if (i > 0)
				Build.hidden(s.GunsModelArray[i]);
		}
		s.btnGunLeft = Build.button("GunLeftButton", gun);
		Build.hidden(s.btnGunLeft.gameObject);
		s.btnGunRight = Build.button("GunRightButton", gun);
		s.lockSprite = Build.obj("LockSprite", gun);
		s.selectedSprite = Build.obj("SelectedSprite", gun);
		s.btnSelect = Build.button("SelectGunButton", gun);
		s.gunCapacity = Build.text("GunCapacity", gun);
		s.GunBuyPanel = Build.obj("GunBuyPanel", gun);
		s.txtGunPrice = Build.text("GunPrice", s.GunBuyPanel);
		s.btnBuyGun = Build.button("BuyGunButton", s.GunBuyPanel);
		s.GunUpgradePanel = Build.obj("GunUpgradePanel", gun);
		// The next damage price of the gun on display.
		s.txtGunDamageCost = Build.text("GunDamageCost", s.GunUpgradePanel);
		s.txtCurrentDamage = Build.text("CurrentDamage", s.GunUpgradePanel);
		s.txtNextDamage = Build.text("NextDamage", s.GunUpgradePanel);
		s.btnUpgradeGunDamage = Build.button("UpgradeGunButton", s.GunUpgradePanel);
		s.fullyUpgradedCapacity = Build.hidden(Build.obj("FullyUpgradedCapacity", gun));
		s.fullyUpgradedDamage = Build.hidden(Build.obj("FullyUpgradedDamage", gun));

		GameObject ship = s.panelShipUpgrade = Build.hidden(Build.obj("ShipPanel", root));
		Build.button("HealthTab", ship, go, "OnHealthPressed");
		Build.button("VoltTab", ship, go, "OnVoltPressed");
		s.txtHealthVoltTitle = Build.text("HealthVoltTitle", ship, "Health Level");
		// The script counts these labels up from the number they show.
		s.txtCurrentHealth = Build.text("CurrentHealth", ship, "0");
		s.txtNextHealth = Build.text("NextHealth", ship, "0");
		s.txtHealthUpgradeCost = Build.text("HealthUpgradeCost", ship);
		s.txtHealthLvl = Build.text("HealthLevel", ship);
		s.VoltHealthSprite = Build.add<tk2dSprite>("VoltHealthSprite", ship);
		s.btnHealthandVoltUpgrade = Build.button("UpgradeHealthButton", ship);
		s.fullyUpgradedStability = Build.hidden(Build.obj("FullyUpgradedStability", ship));

		GameObject special = s.panelSpecialUpgrade = Build.hidden(Build.obj("SpecialPanel", root));
		Build.button("ShieldTab", special, go, "OnShieldPressed");
		Build.button("AirStrikeTab", special, go, "OnAirStrikePressed");
		Build.button("LaserTab", special, go, "OnLaserPressed");
		s.txtSpecial = Build.text("SpecialTitle", special, "Shield level");
		s.txtCurrentSpecial = Build.text("CurrentSpecial", special, "0");
		s.txtNextSpecial = Build.text("NextSpecial", special, "0");
		s.txtSpecialUpgradeCost = Build.text("SpecialUpgradeCost", special);
		s.txtShieldLvl = Build.text("ShieldLevel", special);
		s.btnShieldUpgrade = Build.button("UpgradeSpecialButton", special, go, "onShieldUpgradePressed");

		s.btnBack = Build.button("StoreBackButton", go);
		s.btnPlay = Build.button("StorePlayButton", go);
		Build.button("NextButton", go, go, "onNext");
		Build.button("PrevButton", go, go, "onPrev");
		s.EnergyWarningDialog = Build.hidden(Build.obj("EnergyWarningDialog", go));
		Build.button("RefillEnergyButton", s.EnergyWarningDialog, go, "EnergyWarningDialogYesButtonCallback");
		Build.button("CancelEnergyButton", s.EnergyWarningDialog, go, "EnergyWarningDialogCancelButtonCallback");
		// Bars, sound: blank art.
		Build.fill(s);

		storeTutorial(go, s);
		if (bar != null)
			bar.store = s;
		return s;
	}

	// The store tutorial's dialogs (all hidden) and the store buttons it locks.
	static StoreTutorial storeTutorial(GameObject parent, NewStoreScript s)
	{
		StoreTutorial t = Build.add<StoreTutorial>("StoreTutorial", parent);
		GameObject go = t.gameObject;
		t.bg = Build.hidden(Build.obj("TutorialBg", go));
		t.welcomeDialog = dialog("WelcomeDialog", go, "WelcomeContinueButton", "OnWelcomeContinuePressed");
		t.upgradeGunDialog = dialog("UpgradeGunDialog", go, "UpgradeGunContinueButton", "OnUpgradeGunContinuePressed");
		t.upgradeGunDetailsDialog = dialog("UpgradeGunDetailsDialog", go, null, null);
		t.upgradeGunArrow = Build.obj("UpgradeGunArrow", t.upgradeGunDetailsDialog);
		t.upgradeGunSuccessDialog = dialog("GunUpgradedDialog", go, "GunUpgradedContinueButton", "OnGunUpgradeSuccessContinue");
		t.upgradeShieldDetailDialog = dialog("UpgradeShieldDialog", go, "UpgradeShieldContinueButton", "OnUpgradeShieldContinuePressed");
		t.upgradeShieldArrow = Build.hidden(Build.obj("UpgradeShieldArrow", go));
		t.upgradeShieldSuccessDialog = dialog("ShieldUpgradedDialog", go, "ShieldUpgradedContinueButton", "OnShieldUpgradeSuccessContinue");
		t.tutorialCompleteDialog = dialog("TutorialCompleteDialog", go, "TutorialDoneButton", "OnCompleteTutorialContinue");
		t.btnBack = s.btnBack;
		t.btnGunLeft = s.btnGunLeft;
		t.btnGunRight = s.btnGunRight;
		t.btnHealthUpgrade = s.btnHealthandVoltUpgrade;
		t.btnShieldUpgrade = s.btnShieldUpgrade;
		t.btnUpgradeGun = s.btnUpgradeGunDamage;
		t.btnBuyGun = s.btnBuyGun;
		t.btnSelectGun = s.btnSelect;
		t.btnPlay = s.btnPlay;
		return t;
	}

	// A hidden dialog with one button that sends method to the dialog's parent.
	static GameObject dialog(string name, GameObject parent, string button, string method)
	{
		GameObject d = Build.hidden(Build.obj(name, parent));
		if (button != null)
			Build.button(button, d, parent, method);
		return d;
	}

	// The rate-us dialog, hidden: RateButton, LaterButton.
	public static RateUsScript rateUs(GameObject parent)
	{
		GameObject go = Build.hidden(Build.obj("RateUs", parent));
		RateUsScript r = go.AddComponent<RateUsScript>();
		Build.button("RateButton", go, go, "OnRatePressed");
		Build.button("LaterButton", go, go, "OnLaterPressed");
		return r;
	}

	// The level map (LevelSelection), hidden: buttons Level1..Level15 (each opens the store), the Dot
	// on the current one. Becomes bar.levelSelection; its LevelScript is left to the caller.
	public static LevelSelection levelMap(GameObject parent, TopBarScript bar, NewStoreScript store)
	{
		GameObject go = Build.hidden(Build.obj("LevelSelection", parent));
		LevelSelection map = go.AddComponent<LevelSelection>();
		map.tweenTime = 0.5f;
		map.topBar = bar;
		map.store = store;
		map.levels = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			GameObject level = Build.button("Level" + (i + 1), go, go, "onLevelButton").gameObject;
			level.AddComponent<tk2dSprite>();
			Build.at(level, -280f + 40f * i, 0f, 0f);
			map.levels[i] = level;
		}
		map.Dot = Build.hidden(Build.obj("Dot", go));
		if (bar != null)
			bar.levelSelection = map;
		return map;
	}
}
