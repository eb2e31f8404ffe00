/*
 * Runs a store screen where the player browses guns, buys or upgrades them, raises health, volt
 * and special-item levels, and then starts a level. OnEnable resets the energy-tween flag,
 * refreshes the gun on display and subscribes the button handlers, and OnDisable removes them.
 * Each subscribed handler returns early while Constants.isEnergyBarTweening is true; tweenPlay
 * sets that flag and startLevelCode clears it when the energy-bar animation ends. Purchases read
 * and write currency, levels and last-paid prices through PreferenceManager, so each next price
 * grows from the one just paid. A shortfall records the current scene and opens the top bar's cash
 * or gems view. gunMoveCounter is a zero-based index into GunsModelArray, and PreferenceManager
 * gun ids are that index plus one.
 */
using UnityEngine;

public class NewStoreScript : MonoBehaviour
{
	public TopBarScript topBar;
	/// <summary>
	/// Decides whether the ship-upgrade button buys health, paid in cash, or volt, paid in coins;
	/// OnHealthPressed and OnVoltPressed set it.
	/// </summary>
	private bool isHealthSelected = true;
	/// <summary>
	/// Together with isAirStrike and isLaser this records the special item on show; each of the
	/// three selector methods sets exactly one of them to true.
	/// </summary>
	private bool isShield = true;
	public GameObject panelMain, panelGunUpgrade, panelShipUpgrade;
	public GameObject panelSpecialUpgrade;
	public tk2dUIItem btnGunUpgrade, btnShipUpgrade, btnSpecialupgrade;
	
	public TextMesh txtHealthUpgradeCost, txtSpecialUpgradeCost;
	public TextMesh txtHealthLvl, txtShieldLvl,txtGunUpgradeCost,txtGunPrice,txtGunDamageCost,txtGunTitle,txtHealthVoltTitle,txtSpecial;
	public TextMesh txtCurrentDamage, txtNextDamage;
	public TextMesh txtCurrentHealth, txtNextHealth;
	public TextMesh txtCurrentSpecial, txtNextSpecial;
	public GameObject selectedSprite, lockSprite;
	public GameObject gunUpgradeBarSprite;
	public GameObject gunDamageBar, gunCapacityBar, shipStabilityBar;
	public GameObject GunUpgradePanel, GunBuyPanel;
	public GameObject GunsModelParent;
	public GameObject[] GunsModelArray;
	public tk2dUIItem btnBack, btnGunLeft, btnGunRight,btnShieldUpgrade,btnUpgradeGunDamage, btnBuyGun,btnHealthandVoltUpgrade;
	public tk2dUIItem btnPlay, btnSelect;
	public GameObject fullyUpgradedCapacity, fullyUpgradedDamage, fullyUpgradedStability;
	public AudioSource upgradeSound;
	/// <summary>
	/// Zero-based index of the displayed gun; OnEnable does not reset it, so the same gun is shown
	/// again when the store is re-enabled.
	/// </summary>
	private int gunMoveCounter = 0;
	public GameObject EnergyWarningDialog;	
	public TextMesh gunCapacity;	
	public AnimateTweenUsingPositionArray StoreMainPanel;
	bool isAirStrike;
	bool isLaser;
	public tk2dSprite VoltHealthSprite;
	/// <summary>
	/// OnStorePlayPressed fires just before the loading scene is loaded; the two upgrade events
	/// fire only while the store tutorial is not marked as shown.
	/// </summary>
	public static event System.Action OnStorePlayPressed;
	public static event System.Action OnGunUpgraded;
	public static event System.Action OnShieldUpgraded;
	
	void Awake()
	{
		
	}

	void OnEnable ()
	{
		// Clears a flag left set by an earlier visit, so that the early-return guards in the
		// handlers do not block every click.
		Constants.isEnergyBarTweening = false;
		Debug.Log("Energy tween : " + Constants.isEnergyBarTweening);
		StoreMainPanel.MoveToPostion(0, false, 0.4f);
		Constants.Current_Scene = Constants.Android_Scene.STORE;
		
		GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Store");
		AdManager.ShowPHContent ("store_open");
		
		updateCashCoin();
		
		Constants.IsFirstTime = true;
		// checkGunsUnlocked must run before gunFullyUpgraded, because it turns GunUpgradePanel on
		// and gunFullyUpgraded may then hide it for a gun at full capacity.
		checkGunsUnlocked();
		gunFullyUpgraded(gunMoveCounter + 1);
		updateDamageBar(gunMoveCounter+1);		
		
		// Each subscription here is matched by a removal in OnDisable; without that, enabling the
		// store again would add a second copy and every click would run its handler twice.
		btnGunUpgrade.OnClick += OnGunUpgradeClicked;
		btnShipUpgrade.OnClick += OnShipUpgradeClicked;
		btnSpecialupgrade.OnClick += OnSpecialUpgradeClicked;
				
		btnBack.OnClick += onBackPressed;
		btnGunLeft.OnClick += onGunLeftPressed;
		btnGunRight.OnClick += onGunRightPressed;
		btnHealthandVoltUpgrade.OnClick += onHealthUpgradePressed;
		btnUpgradeGunDamage.OnClick += onUpgradeGunDamagePressed;
		btnBuyGun.OnClick += onBuyGunPressed;
		btnSelect.OnClick += onSelectGunPressed;
		btnPlay.OnClick += onPlayPressed;
		Debug.Log("All store event registered");
		
	}
	void OnDisable()
	{
		btnBack.OnClick -= onBackPressed;
		btnGunLeft.OnClick -= onGunLeftPressed;
		btnGunRight.OnClick -= onGunRightPressed;
		btnHealthandVoltUpgrade.OnClick -= onHealthUpgradePressed;
		btnUpgradeGunDamage.OnClick -= onUpgradeGunDamagePressed;
		btnBuyGun.OnClick -= onBuyGunPressed;
		btnSelect.OnClick -= onSelectGunPressed;
		btnPlay.OnClick -= onPlayPressed;
		btnGunUpgrade.OnClick -= OnGunUpgradeClicked;
		btnShipUpgrade.OnClick -= OnShipUpgradeClicked;
		btnSpecialupgrade.OnClick -= OnSpecialUpgradeClicked;
	}
	void OnGunUpgradeClicked()
	{
		// The price text is refreshed before the tween guard, so it still updates when the click
		// is otherwise ignored.
		txtGunDamageCost.text = getGunDamagePrice(gunMoveCounter+1).ToString();
		Debug.Log("gun upgrade"+Constants.isEnergyBarTweening);
		if(Constants.isEnergyBarTweening)
			return;
		Debug.Log("gun upgrade");
		panelMain.SetActive(false);
		panelGunUpgrade.SetActive(true);
		// onNext and onPrev switch on Current_Scene, so it has to name the open panel.
		Constants.Current_Scene = Constants.Android_Scene.STORE_GUNUPGRADE;
		Constants.prevScene = Constants.Android_Scene.STORE_GUNUPGRADE;
		
	}
	void OnSpecialUpgradeClicked()
	{
		if(Constants.isEnergyBarTweening)
			return;
		Constants.prevScene = Constants.Android_Scene.STORE_SPECIALUPGRADE;
		Constants.Current_Scene = Constants.Android_Scene.STORE_SPECIALUPGRADE;
		panelMain.SetActive(false);		
		// Shield becomes the selected special item each time this panel opens, which sets the
		// labels and the cost text.
		OnShieldPressed();
		panelSpecialUpgrade.SetActive(true);
		txtHealthUpgradeCost.text = getHealthCost().ToString();
		
	}
	void OnShipUpgradeClicked()
	{
		if(Constants.isEnergyBarTweening)
			return;
		Constants.prevScene = Constants.Android_Scene.STORE_SHIPUPGRADE;
		Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
		// Health becomes the selection each time this panel opens.
		OnHealthPressed();
		panelMain.SetActive(false);
		panelShipUpgrade.SetActive(true);
		
	}
	
	void onPlayPressed()
	{
		if(Constants.isEnergyBarTweening)
			return;
		
		// Without energy, only the warning dialog opens; no energy is consumed and no tween
		// starts.
		if(!EnergyHandler.Instance.isEnergyAvailable())
		{
			Debug.Log("Not Enough Energy");
			EnergyWarningDialog.SetActive(true);
			return;
		}
		
		// Sets the tween flag, consumes energy and starts the bar animation, which finishes in
		// startLevelCode.
		tweenPlay();
		
		// Both branches leave Current_Scene at LOADING. The menu branch waits for the energy tween to
		// finish before loading the scene.
		if(Constants.StoreFromMenu)
		{
			Constants.Current_Scene = Constants.Android_Scene.LOADING;
		}
		else
		{
			Debug.Log("Scene name changed");
			Constants.Current_Scene = Constants.Android_Scene.LOADING;
			// In this branch the scene loads at once, while the tween started above is still
			// running.
			Application.LoadLevel("LoadingScene");
		}

	}
	
	void onBackPressed()
	{	
		if(Constants.isEnergyBarTweening)
			return;
		gameObject.SetActive(false);
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		
		Application.LoadLevel("Menus");
		
	}
	
	void onGunLeftPressed()
	{
		if(Constants.isEnergyBarTweening)
			return;		
		// This guard keeps the index at zero or above; the current model is hidden before the
		// index moves and the new one is shown after it.
		if(gunMoveCounter !=0)
		{
			GunsModelArray[gunMoveCounter].SetActive(false);
			gunMoveCounter--;
			GunsModelArray[gunMoveCounter].SetActive(true);
			
			checkGunsUnlocked();
			txtGunTitle.text = STATCONSTANTS.gunNames[gunMoveCounter];
			if(gunMoveCounter == 0)
			{
				// The left arrow hides on the first gun. The right arrow is always shown again,
				// because moving left leaves a gun to the right.
				btnGunLeft.gameObject.SetActive(false);
			}
			gunFullyUpgraded(gunMoveCounter+1);
			btnGunRight.gameObject.SetActive(true);
		}
		
	}
	
	void onGunRightPressed()
	{
		if(Constants.isEnergyBarTweening)
			return;		
		// This guard keeps the index at or below the last slot of GunsModelArray.
		if(gunMoveCounter < GunsModelArray.Length-1)
		{
			GunsModelArray[gunMoveCounter].SetActive(false);
			gunMoveCounter++;
			GunsModelArray[gunMoveCounter].SetActive(true);
			checkGunsUnlocked();
			txtGunTitle.text = STATCONSTANTS.gunNames[gunMoveCounter];
			if(gunMoveCounter == GunsModelArray.Length-1)
			{
				// The right arrow hides on the last gun, and the left arrow is shown again.
				btnGunRight.gameObject.SetActive(false);
			}
			gunFullyUpgraded(gunMoveCounter+1);
			btnGunLeft.gameObject.SetActive(true);

		}
		
	}
	public void OnHealthPressed()
	{
		 isHealthSelected = true;
		 txtHealthVoltTitle.text = "Health Level";
		 // The animation starts from the number shown now; System.Convert.ToInt32 throws a
		 // FormatException if that text is not an integer.
		 Methods.AnimateText(this,txtCurrentHealth, System.Convert.ToInt32(txtCurrentHealth.text), PreferenceManager.getPlayerHealth(), 0.2f);
		 // Next level is health plus 10, the same step that onHealthUpgradePressed passes to
		 // UpdatePlayerHealth.
		 Methods.AnimateText(this,txtNextHealth, PreferenceManager.getPlayerHealth(), PreferenceManager.getPlayerHealth() + 10, 1f);
		 txtCurrentHealth.text = PreferenceManager.getPlayerHealth().ToString();
		 txtNextHealth.text = (PreferenceManager.getPlayerHealth() + 10).ToString();
		 txtHealthUpgradeCost.text = getHealthCost().ToString();
		 // The sprite is switched by numeric id, and OnVoltPressed uses the other id.
		 VoltHealthSprite.SetSprite(24);
	}
	public void OnVoltPressed()
	{
		 isHealthSelected = false;
		 txtHealthVoltTitle.text = "Volt Level";
		 Methods.AnimateText(this,txtCurrentHealth, System.Convert.ToInt32(txtCurrentHealth.text), PreferenceManager.getPlayerPower(), 0.2f);
		 // Next level is power plus 5, the same step that onHealthUpgradePressed passes to
		 // UpdatePlayerPower.
		 Methods.AnimateText(this,txtNextHealth, PreferenceManager.getPlayerPower(), PreferenceManager.getPlayerPower() + 5, 0.2f);
		 txtCurrentHealth.text = PreferenceManager.getPlayerPower().ToString();
		 txtNextHealth.text = (PreferenceManager.getPlayerPower() + 5).ToString();
		 txtHealthUpgradeCost.text = getVoltCost().ToString();
		 VoltHealthSprite.SetSprite(25);
	}
	
	void onHealthUpgradePressed()
	{
		if(Constants.isEnergyBarTweening)
			return;
		// Health is paid in cash and volt in coins, so each branch checks and spends a different
		// currency.
		if(isHealthSelected==true)
		{	
			int healthCost = getHealthCost();	
			if((PreferenceManager.getPlayerCash())>=healthCost)
			{	
				GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Upgrade:Health");

				PreferenceManager.UpdatePlayerHealth(10);
				PreferenceManager.decrementPlayerCash(healthCost);
				Debug.Log("HealtPrice "+healthCost);
				// The cost just paid becomes the stored base, so getHealthCost next returns
				// ceil(paid × 1.2); for example 100, then 120, then 144.
				PreferenceManager.setHealthPrice(healthCost);
				updateCashCoin();
				Methods.playSound(upgradeSound);
				PlayServicesManager.UnlockAchievement("YOUR_UPGRADE_ACHIEVEMENT_ID");
				// Redraws the labels and the next cost from the values just stored.
				OnHealthPressed();
			}
			else
			{
				// CashSelected true picks cash in the top bar, and the current scene is recorded
				// in beforePlusScene before that view opens.
				Constants.CashSelected = true;
				Constants.isFromCashBought = true;
				Constants.beforePlusScene = Constants.Current_Scene;
				topBar.showCashDirect();
			}
			
		}
		else
		{
			int voltCost = getVoltCost();
			if((PreferenceManager.getPlayerCoins()>=voltCost))
			{	
				GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Upgrade:Volt");
				PreferenceManager.UpdatePlayerPower(5);
				PreferenceManager.decrementPlayerCoins(voltCost);
				Debug.Log("VoltPrice "+voltCost);
				PreferenceManager.setVoltPrice(voltCost);
				updateCashCoin();
				Methods.playSound(upgradeSound);
				PlayServicesManager.UnlockAchievement("YOUR_UPGRADE_ACHIEVEMENT_ID");
				OnVoltPressed();
			}
			else
			{
				// CashSelected false because volt is paid in coins.
				Constants.CashSelected = false;
				Constants.isFromCashBought = true;
				Constants.beforePlusScene = Constants.Current_Scene;
				topBar.showGemsDirect();
			}
		}
		
		
	}
	void OnShieldPressed()
	{
		 Methods.AnimateText(this,txtCurrentSpecial, System.Convert.ToInt32(txtCurrentSpecial.text), PreferenceManager.getShieldLevel(), 0.2f);
		 // Shield, air strike and laser each go up one level per purchase, so next is the current
		 // level plus 1.
		 Methods.AnimateText(this,txtNextSpecial, PreferenceManager.getShieldLevel(), PreferenceManager.getShieldLevel()+1, 1f);
		 txtCurrentSpecial.text = PreferenceManager.getShieldLevel().ToString();
		 txtNextSpecial.text = (PreferenceManager.getShieldLevel()+1).ToString();
		 txtSpecialUpgradeCost.text = getInvulCost().ToString();
		 txtSpecial.text = "Shield level";
		isShield = true;
		isLaser = false;
		isAirStrike = false;
	}
	void OnAirStrikePressed()
	{
		 Methods.AnimateText(this,txtCurrentSpecial, System.Convert.ToInt32(txtCurrentSpecial.text), PreferenceManager.getAirStrikeLevel(), 0.2f);
		 Methods.AnimateText(this,txtNextSpecial, PreferenceManager.getAirStrikeLevel(), PreferenceManager.getAirStrikeLevel()+1, 1f);
		 txtCurrentSpecial.text = PreferenceManager.getAirStrikeLevel().ToString();
		 txtNextSpecial.text = (PreferenceManager.getAirStrikeLevel()+1).ToString();
		 txtSpecialUpgradeCost.text = getAirCost().ToString();
		 txtSpecial.text = "Air strike level";
		isShield = false;
		isLaser = false;
		isAirStrike = true;
	}
	void OnLaserPressed()
	{
		 Methods.AnimateText(this,txtCurrentSpecial, System.Convert.ToInt32(txtCurrentSpecial.text), PreferenceManager.getLaserLevel(), 0.2f);
		 Methods.AnimateText(this,txtNextSpecial, PreferenceManager.getLaserLevel(), PreferenceManager.getLaserLevel()+1, 1f);
		 Debug.Log("LASER====="+PreferenceManager.getLaserLevel());
		 txtCurrentSpecial.text = PreferenceManager.getLaserLevel().ToString();
		 txtNextSpecial.text = (PreferenceManager.getLaserLevel()+1).ToString();
		 txtSpecialUpgradeCost.text = getLaserCost().ToString();
		 txtSpecial.text = "Laser Bomb level";
		isShield = false;
		isLaser = true;
		isAirStrike = false;
	}
	void onShieldUpgradePressed()
	{
		if(Constants.isEnergyBarTweening)
			return;		
		// The flags are checked in the order shield, air strike, laser, and all three are paid in
		// coins.
		if(isShield)
		{
			int invulCost = getInvulCost();
			if(PreferenceManager.getPlayerCoins()>=invulCost )
			{
				if(!PreferenceManager.getStoreTutorialShown())
				{
					// The tutorial event fires before any currency is spent.
					if(OnShieldUpgraded != null)
						OnShieldUpgraded();
				}
				GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Upgrade:Invulnerability");
				
				PreferenceManager.upgradeShieldLevel(1);

				PreferenceManager.decrementPlayerCoins(invulCost);
				
				// The stored price drives getInvulCost: starting from 9, the next costs are
				// ceil(10.8)=11, then ceil(13.2)=14.
				PreferenceManager.setShieldPrice(invulCost);
				updateCashCoin();
				Methods.playSound(upgradeSound);
				PlayServicesManager.UnlockAchievement("YOUR_UPGRADE_ACHIEVEMENT_ID");
				OnShieldPressed();
			}
			else
			{
				Constants.CashSelected = false;
				Constants.isFromCashBought = true;
				Constants.beforePlusScene = Constants.Current_Scene;
				topBar.showGemsDirect();
			}
		}
		else if(isAirStrike)
		{
			int airCost = getAirCost();
			if(PreferenceManager.getPlayerCoins()>=airCost )
			{
				GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Upgrade:AirStrike");

				PreferenceManager.upgradeAirStrikeLevel(1);

				PreferenceManager.decrementPlayerCoins(airCost);
				
				// getAirCost grows from this base: 11, then ceil(13.09)=14.
				PreferenceManager.setAirStrikePrice(airCost);
				
				updateCashCoin();
				Methods.playSound(upgradeSound);
				PlayServicesManager.UnlockAchievement("YOUR_UPGRADE_ACHIEVEMENT_ID");
				OnAirStrikePressed();
			}
			else
			{
				Constants.CashSelected = false;
				Constants.isFromCashBought = true;
				Constants.beforePlusScene = Constants.Current_Scene;
				topBar.showGemsDirect();
			}
		}
		else if(isLaser)
		{
			int laserCost = getLaserCost();
			if(PreferenceManager.getPlayerCoins() >= laserCost)
			{
				GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Upgrade:Laser");

				PreferenceManager.upgradeLaserLevel(1);
				
				PreferenceManager.decrementPlayerCoins(laserCost);

				// The laser cost is saved with setRocketPrice, and getLaserCost reads it back with
				// getRocketPrice.
				PreferenceManager.setRocketPrice(laserCost);
				
				updateCashCoin();
				Methods.playSound(upgradeSound);
				PlayServicesManager.UnlockAchievement("YOUR_UPGRADE_ACHIEVEMENT_ID");
				OnLaserPressed();
			}
			else
			{
				Constants.CashSelected = false;
				Constants.isFromCashBought = true;
				Constants.beforePlusScene = Constants.Current_Scene;
				topBar.showGemsDirect();
			}	
		}
		
	}


	void onSelectGunPressed()
	{
		if(Constants.isEnergyBarTweening)
			return;		
		// Only an unlocked gun can be selected; the saved id is the index plus one.
		if(PreferenceManager.getIsGunUnLocked(gunMoveCounter+1))
		{
			PreferenceManager.setSelectedGun(gunMoveCounter+1);
			selectedSprite.SetActive(true);
			btnSelect.gameObject.SetActive(false);
		}
		
	}
	
	void onUpgradeGunDamagePressed()
	{
		if(Constants.isEnergyBarTweening)
			return;		
		// An upgrade at or above the maximum does nothing. The damage is read by gun id, but
		// GunMaxDamage is indexed from zero.
		if(PreferenceManager.getGunDamage(gunMoveCounter+1) >= STATCONSTANTS.GunMaxDamage[gunMoveCounter])
			return;
		Debug.Log("MoveCOunter====="+gunMoveCounter);
		int cost = getGunDamagePrice(gunMoveCounter+1);
		if(PreferenceManager.getPlayerCash()>=cost)
		{			
			// The tutorial event fires before the cash is taken.
			if(!PreferenceManager.getStoreTutorialShown())
			{
				if(OnGunUpgraded != null)
					OnGunUpgraded();
			}
			PreferenceManager.decrementPlayerCash(cost);
			GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Upgrade:Gun"+(gunMoveCounter+1));

			updateCashCoin();
			// Adds one step of (max − min) / TotalGunUpgrades; getGunDamageUpdate takes the
			// zero-based index.
			PreferenceManager.upgradeGunDamage(gunMoveCounter+1,getGunDamageUpdate(gunMoveCounter));
			txtCurrentDamage.text=PreferenceManager.getGunDamage(gunMoveCounter+1).ToString();
			// The next figure is the new damage plus one more step.
			txtNextDamage.text= getGunDamageLevel(gunMoveCounter).ToString();
			// The price must be saved before the cost text below is recomputed, so that the shown
			// cost is the next one.
			PreferenceManager.setGunDamagePrice(gunMoveCounter+1,cost);
			txtGunDamageCost.text=getGunDamagePrice(gunMoveCounter+1).ToString();
			updateDamageBar(gunMoveCounter+1);
			// May show the fully-upgraded damage badge once the new damage reaches the maximum.
			gunFullyUpgraded(gunMoveCounter+1);
			Methods.playSound(upgradeSound);
			PlayServicesManager.UnlockAchievement("YOUR_UPGRADE_ACHIEVEMENT_ID");
			
		}
		else
		{
			Constants.CashSelected = true;
			Constants.isFromCashBought = true;
			Constants.beforePlusScene = Constants.Current_Scene;
			topBar.showCashDirect();
		}
		
	}
	
	void onBuyGunPressed()
	{
		if(Constants.isEnergyBarTweening)
			return;		
		// The coin price is indexed from zero, while the unlock flag below uses the one-based id.
		if((PreferenceManager.getPlayerCoins()>=STATCONSTANTS.gunCoinPrice[gunMoveCounter]))
		{
			GunBuyPanel.SetActive(false);
			lockSprite.SetActive(false);
			btnSelect.gameObject.SetActive(true);
			GunUpgradePanel.SetActive(true);
			txtGunDamageCost.text=getGunDamagePrice(gunMoveCounter+1).ToString();
			txtCurrentDamage.text=PreferenceManager.getGunDamage(gunMoveCounter+1).ToString();
			txtNextDamage.text= getGunDamageLevel(gunMoveCounter).ToString();

			PreferenceManager.setIsGunUnLocked(gunMoveCounter+1,true);
			PreferenceManager.decrementPlayerCoins(STATCONSTANTS.gunCoinPrice[gunMoveCounter]);
			updateCashCoin();
			Methods.playSound(upgradeSound);
			// This achievement depends only on gun ids 2, 3 and 4.
			if(PreferenceManager.getIsGunUnLocked(2) == true && PreferenceManager.getIsGunUnLocked(3) == true && PreferenceManager.getIsGunUnLocked(4) == true)
			{
				PlayServicesManager.UnlockAchievement("YOUR_ALL_GUNS_ACHIEVEMENT_ID");
			}

			GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Buy:Gun"+(gunMoveCounter+1));

		}
		else
		{
			Constants.CashSelected = false;
			Constants.isFromCashBought = true;
			Constants.beforePlusScene = Constants.Current_Scene;
			topBar.showGemsDirect();
		}

		
		
	}
	
	public void updateCashCoin()
	{
		topBar.updateCashAndGems();
	}
	
	public void checkGunsUnlocked()
	{
		// Unlocked guns show the upgrade panel with damage figures; locked guns show the buy panel
		// with their coin price.
		if(PreferenceManager.getIsGunUnLocked(gunMoveCounter+1))
		{
			lockSprite.SetActive(false);
			btnSelect.gameObject.SetActive(true);
			GunBuyPanel.SetActive(false);
			GunUpgradePanel.SetActive(true);
			txtGunDamageCost.text=getGunDamagePrice(gunMoveCounter+1).ToString();
			txtCurrentDamage.text=PreferenceManager.getGunDamage(gunMoveCounter+1).ToString();
			txtNextDamage.text= getGunDamageLevel(gunMoveCounter).ToString();
		}
		else
		{
			txtGunPrice.text=STATCONSTANTS.gunCoinPrice[gunMoveCounter].ToString();
			lockSprite.SetActive(true);
			btnSelect.gameObject.SetActive(false);
			GunBuyPanel.SetActive(true);
			GunUpgradePanel.SetActive(false);
		}
		// For the selected gun the select button is hidden, overriding the unlocked branch above
		// that showed it.
		if(gunMoveCounter+1 == PreferenceManager.getSelectedGun())
		{
			selectedSprite.SetActive(true);
			btnSelect.gameObject.SetActive(false);
		}
		else
		{
			selectedSprite.SetActive(false);	
		}
		updateDamageBar(gunMoveCounter+1);
	}
	
	void onNext()
	{
		// Moves forward one step: gun, ship, special, then play. Any other scene value falls
		// through with no change.
		switch(Constants.Current_Scene)
		{
		case Constants.Android_Scene.STORE_GUNUPGRADE:
				Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
				panelGunUpgrade.gameObject.SetActive(false);
				panelShipUpgrade.gameObject.SetActive(true);
				txtHealthUpgradeCost.text=getHealthCost().ToString();
				Debug.Log("1SN");
			break;
		case Constants.Android_Scene.STORE_SHIPUPGRADE:
				Constants.Current_Scene = Constants.Android_Scene.STORE_SPECIALUPGRADE;
				panelShipUpgrade.gameObject.SetActive(false);
				panelSpecialUpgrade.gameObject.SetActive(true);
				panelGunUpgrade.gameObject.SetActive(false);
				txtSpecialUpgradeCost.text=getInvulCost().ToString();
				Debug.Log("2SN");
			break;
		case Constants.Android_Scene.STORE_SPECIALUPGRADE:
				// The last step goes through onPlayPressed, so the tween and energy checks still
				// apply.
				onPlayPressed();
				Debug.Log("3SN");
			break;
		}
	}
	
	/// <summary>
	/// Steps back one panel. Returning to the gun panel prices the gun on display.
	/// </summary>
	void onPrev()
	{
		switch(Constants.Current_Scene)
		{
		// Going back from the gun panel returns to the main store panel, and the special panel is
		// hidden as well.
		case Constants.Android_Scene.STORE_GUNUPGRADE:
			Constants.Current_Scene = Constants.Android_Scene.STORE;
			panelGunUpgrade.gameObject.SetActive(false);
			panelMain.gameObject.SetActive(true);
			panelSpecialUpgrade.SetActive(false);
			Debug.Log("1SP");
			break;
		case Constants.Android_Scene.STORE_SHIPUPGRADE:
			Constants.Current_Scene = Constants.Android_Scene.STORE_GUNUPGRADE;
			panelShipUpgrade.gameObject.SetActive(false);
			panelGunUpgrade.gameObject.SetActive(true);
			panelSpecialUpgrade.SetActive(false);
			txtGunDamageCost.text=getGunDamagePrice(gunMoveCounter+1).ToString();
			Debug.Log("2SP");
			break;
		case Constants.Android_Scene.STORE_SPECIALUPGRADE:
			Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
			panelSpecialUpgrade.SetActive(false);
			panelShipUpgrade.SetActive(true);
			txtHealthUpgradeCost.text=getHealthCost().ToString();
			Debug.Log("3SP");
			break;
		}
	}
	
	/// <summary>
	/// A stored price of 0 means nothing has been bought yet, so the base of 100 is returned.
	/// </summary>
	public int getHealthCost()
	{
		int price = PreferenceManager.getHealthPrice();
		Debug.Log("Price"+price);
		if(price == 0)
		{
			price = 100;
			return price;
		}
		// price × 12 is an int multiply before the float division, so a very large stored price
		// overflows before scaling. Example: 144 gives ceil(172.8)=173.
		float rate = Mathf.Ceil((price*12/10f));
		return (int)rate;
	}
	public int getVoltCost()
	{
		// Base of 7 when nothing has been paid; after that ceil(price × 1.15), for example 7, then
		// 9, then 11.
		int price = PreferenceManager.getVoltPrice();
		Debug.Log("Price"+price);
		if(price == 0)
		{
			price = 7;
			return price;
		}
		float rate = Mathf.Ceil((price*1.15f));
		return (int)rate;
	}
	public int getInvulCost()
	{
		// Base of 9 when nothing has been paid; after that ceil(price × 1.2), using the same
		// int-then-float arithmetic as getHealthCost.
		int price = PreferenceManager.getShieldPrice();
		if(price == 0)
		{
			price = 9;
			return price;
		}
		float rate = Mathf.Ceil((price*12/10f));
		return (int)rate;
	} 
	public int getAirCost()
	{
		// Base of 11 when nothing has been paid; after that ceil(price × 1.19).
		int price = PreferenceManager.getAirStrikePrice();
	Debug.Log("Price"+price);
		if(price == 0)
		{
			price = 11;
			return price;
		}
		float rate = Mathf.Ceil((price*1.19f));
		return (int)rate;
	}
	
	public int getLaserCost()
	{
		// Base of 13 when nothing has been paid; after that ceil(price × 1.18), for example 13,
		// then ceil(15.34)=16.
		int price = PreferenceManager.getRocketPrice();
		Debug.Log("Price"+price);
		if(price == 0)
		{
			price = 13;
			return price;
		}
		float rate = Mathf.Ceil((price*1.18f));
		return (int)rate;
	}
	
	/// <summary>
	/// Maps a power level to a step of 2, 3 or 4 using two thresholds from STATCONSTANTS.
	/// </summary>
	private int getPowerCoinStep(int powerLevel)
	{
		if(powerLevel < STATCONSTANTS.LV_POWER_INTERMEDIATE)
			return 2;
		else if(powerLevel < STATCONSTANTS.LV_POWER_ADVANCED)
			return 3;
		else
			return 4;
	}
	
	public float getReloadTime(int id)
	{
		// Gun ids 1 to 4 map to their own stored reload time, and any other id returns -1.
		if(id==1)
			return PreferenceManager.getAirGunReloadTime1();
		else if(id==2)
			return PreferenceManager.getAirGunReloadTime2();
		else if(id==3)
			return PreferenceManager.getAirGunReloadTime3();
		else if(id==4)
			return PreferenceManager.getAirGunReloadTime4();
		return-1;
	}
	
	public void upgradeReloadTime(int id)
	{
		// Ids outside 1 to 4 change nothing.
		if(id==1)
			PreferenceManager.upgradeAirGunReloadTime1();
		if(id==2)
			PreferenceManager.upgradeAirGunReloadTime2();
		if(id==3)
			PreferenceManager.upgradeAirGunReloadTime3();
		if(id==4)
			PreferenceManager.upgradeAirGunReloadTime4();
	}
	
	public void updateDamageBar(int id)
	{
		// Works out where the current damage sits in the gun's range as a fraction; for example
		// min 10, max 30 and current 20 give 0.5. Equal min and max make a float division by zero,
		// which gives infinity or NaN rather than throwing.
		float minV = STATCONSTANTS.GunMinDamage[id-1];
		float maxV = STATCONSTANTS.GunMaxDamage[id-1];
		float currentV = PreferenceManager.getGunDamage(id);
		float per = (currentV - minV)/(maxV - minV);
	}
	
	public int getGunUpgradePrice(int id)
	{
		// Base price plus (max reload time − current reload time) × step, truncated toward zero by
		// the int cast.
		return (int)(STATCONSTANTS.GunRateBasePrice[id-1]+(STATCONSTANTS.GunMaxReloadTime[id-1]-getReloadTime(id))*STATCONSTANTS.GunRatePriceStep[id-1]);
	}
	
	public int getGunDamagePrice(int id)
	{
		// A stored 0 gives the gun's base price. After that each price is ceil(last paid × step);
		// for example base 50 and step 1.5 give 50, 75, then ceil(112.5)=113.
		int price = PreferenceManager.getGunPrice(id);
		Debug.Log("Price"+price);
		if(price == 0)
		{
			price = STATCONSTANTS.GunDamageBasePrice[id-1];
			return price;
		}
		float rate = Mathf.Ceil((price*STATCONSTANTS.GunDamagePriceStep[id-1]));
		return (int)rate;


	}
	/// <summary>
	/// Takes the zero-based index but reads damage with index + 1. For example, min 10, max 30 and
	/// 10 upgrades give a step of 2, so a current damage of 14 returns 16.
	/// </summary>
	private float getGunDamageLevel(int id)
	{
		float minV = STATCONSTANTS.GunMinDamage[id];
		float maxV = STATCONSTANTS.GunMaxDamage[id];
		float value = (maxV - minV)/STATCONSTANTS.TotalGunUpgrades;
		return value + PreferenceManager.getGunDamage(id+1);
	}
	/// <summary>
	/// Returns only the step size, (max − min) / TotalGunUpgrades, which is the amount added per
	/// purchase.
	/// </summary>
	private float getGunDamageUpdate(int id)
	{
		float minV = STATCONSTANTS.GunMinDamage[id];
		float maxV = STATCONSTANTS.GunMaxDamage[id];
		float value = (maxV - minV)/STATCONSTANTS.TotalGunUpgrades;
		return value;
	}
	public int getGunCapacityPrice(int id)
	{
		int minV = STATCONSTANTS.GunMinCapacity[id-1];
		int maxV = STATCONSTANTS.GunMaxCapacity[id-1];
		
		int currentV = PreferenceManager.getGunCapacity(id);
		// The share used here is current ÷ max, not a position within the min–max range; for
		// example current 20, max 40, base 100 and step 50 give ceil(100 + 0.5 × 50) = 125.
		float per = (float)currentV /maxV;
		float capacityCost = Mathf.Ceil((STATCONSTANTS.GunCapacityBasePrice[id-1] + per*STATCONSTANTS.GunCapacityPriceStep[id-1]));
		return (int)capacityCost;
	}
	
	public int getGunReloadPrice(int id)
	{
		float maxV = STATCONSTANTS.GunMaxReloadTime[id-1];
		float minV = STATCONSTANTS.GunMinReloadTime[id-1];
		float currentV = getReloadTime(id);
		// The value from Methods.getPercentage is multiplied by 100 before it is weighted by the
		// per-gun step.
		float per = 100*Methods.getPercentage(minV,maxV,currentV);
		float reloadTimeCost = Mathf.Ceil((STATCONSTANTS.GunRateBasePrice[id-1] + per*STATCONSTANTS.GunRatePriceStep[id-1]));
		return (int)reloadTimeCost;
	}
	
	void gunFullyUpgraded(int id)
	{
		
		// At full capacity the badge shows and the upgrade panel is hidden, so this has to run
		// after checkGunsUnlocked, which shows that panel.
		if(PreferenceManager.getGunCapacity(id)>=STATCONSTANTS.GunMaxCapacity[id-1])
		{
			fullyUpgradedCapacity.SetActive(true);
			GunUpgradePanel.SetActive(false);
		}
		else
		{
			fullyUpgradedCapacity.SetActive(false);
		}
		// Maximum damage only shows the badge; the upgrade panel is left as it is.
		if(PreferenceManager.getGunDamage(id)>=STATCONSTANTS.GunMaxDamage[id-1])
		{
			fullyUpgradedDamage.SetActive(true);
		}
		else
		{
			fullyUpgradedDamage.SetActive(false);
		}
		
		firstGunFullyUpgraded();
		fullyUpgradedAllGuns();
	}
	
	private void tweenPlay()
	{
		Debug.Log("TweenPplay");
		Debug.Log("Energy Tween Started");
		// The flag is set first, so every guarded store button ignores clicks until startLevelCode
		// clears it.
		Constants.isEnergyBarTweening = true;
		topBar.energyBarUpdate(false);
		// Energy is consumed before the animation, so reduceEnergyBar reads the value after
		// consumption.
		EnergyHandler.Instance.consumeEnergyForLevel();
		Vector3 currentScale = topBar.energyBar.transform.localScale;
		// Stretches the bar to a y scale of 3 over 0.25 seconds, then hands over to
		// reduceEnergyBar on completion.
		LeanTween.scale(topBar.energyBar, new Vector3(currentScale.x, 3f, currentScale.z), 0.25f).setRepeat(1).setLoopClamp().setOnComplete(reduceEnergyBar);
		Debug.Log("tween startedbar");
	}
	
	private void reduceEnergyBar()
	{
		Debug.Log("reduce energy bar");
		// The energy percentage is used directly as the x scale, and y returns to 1 after the
		// pulse.
		Vector3 finalScale = new Vector3(EnergyHandler.GetInstance().getEnergyInPercent(),1f,1f);
		LeanTween.scale(topBar.energyBar, finalScale, 0.5f).setOnComplete(startLevelCode);
	}
	
	private void startLevelCode()
	{
		// The flag is cleared before the event and the scene load, so listeners see the store as
		// idle.
		Constants.isEnergyBarTweening = false;
		Debug.Log("Energy tween : " + Constants.isEnergyBarTweening);
		topBar.energyBarUpdate(true);
		if(OnStorePlayPressed != null)
		{
			OnStorePlayPressed();
		}
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		Application.LoadLevel("LoadingScene");
	}
	
	private void EnergyWarningDialogYesButtonCallback()
	{
		// A full energy refill costs 10 coins; with fewer coins the gems view opens instead. The
		// dialog closes in both cases.
		if(PreferenceManager.getPlayerCoins() >= 10)
		{
			EnergyHandler.Instance.fillFullEnergy();
			PreferenceManager.decrementPlayerCoins(10);
			topBar.updateCashAndGems();
		}
		else
		{
			Constants.beforePlusScene = Constants.Current_Scene;
			topBar.showGemsDirect();
		}
		EnergyWarningDialog.SetActive(false);
	}
	
	private void EnergyWarningDialogCancelButtonCallback()
	{
		EnergyWarningDialog.SetActive(false);		
	}
	
	private void firstGunFullyUpgraded()
	{
		int gunId = 1;
		
		// Gun 1 counts as done only when both its capacity and its damage are at their maximums.
		bool isCapacityUpgraded = PreferenceManager.getGunCapacity(gunId) >= STATCONSTANTS.GunMaxCapacity[gunId-1];
		
		bool isDamageUpgraded = PreferenceManager.getGunDamage(gunId) >= STATCONSTANTS.GunMaxDamage[gunId-1];
		
		if(isCapacityUpgraded && isDamageUpgraded)
		{
		}
	}
	
	private void fullyUpgradedAllGuns()
	{
		bool isFullyUpgraded = false;
		
		// Loops over ids 1 to 4 and stops at the first gun not at maximum, so the flag ends true
		// only when all four are maxed; each STATCONSTANTS array read here needs at least four
		// entries.
		for(int gunId = 1; gunId <= 4; gunId++)
		{
			bool isCapacityUpgraded = PreferenceManager.getGunCapacity(gunId) >= STATCONSTANTS.GunMaxCapacity[gunId-1];
			
			bool isDamageUpgraded = PreferenceManager.getGunDamage(gunId) >= STATCONSTANTS.GunMaxDamage[gunId-1];
			
			if(isCapacityUpgraded && isDamageUpgraded)
			{
				isFullyUpgraded = true;
			}
			else
			{
				isFullyUpgraded = false;
				break;
			}
		}
		
		if(isFullyUpgraded)
		{
		}
	}
}
