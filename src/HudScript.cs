/*
 * Runs the in-game HUD: it shows cash, coins, level and enemy count, draws the health and power
 * bars, and spends one shared power pool on three abilities (shield, airstrike, laser missile),
 * with coin-paid health and power refills beside them. Static events from the player, airstrike,
 * enemies and store drive it: kill events refresh the enemy count, completion events clear the
 * one-at-a-time locks on shield and airstrike, and the store's play button resumes play with a
 * full pool. Ability costs come from setPowerValues, which only updateHUD calls, so the ability
 * buttons charge nothing until updateHUD has run. It also switches between play, pause, store and
 * level-end views by toggling the aim, crosshair, hudItems and panel objects.
 */
using System;
using UnityEngine;
public class HudScript : MonoBehaviour {
	public tk2dCamera hudCamera;
	public PlayerScript player;
	public AirStrikeScript airstrike;
	public PowerLaserMissile mine;
	public GameObject distaceShot;
	public GameObject headShot;
	public TextMesh txtCash;
	public TextMesh txtCoin;
	public TextMesh txtLvl;
	public TextMesh txtEnemyCount;
	public GameObject HealthBar;
	public GameObject PowerBar;
	public LevelCompleteFailScript levelFailComplete;
	public NewStoreScript store;
	public GameObject hudItems;
	public GameObject aim;
	public GameObject TutorialPanel;
	public GameObject pausePanel;
	public TopBarScript bar;
	/// <summary>
	/// Set when a shield is bought and cleared only by PlayerScript.OnShieldDisabled, so pressing
	/// the button while a shield is up costs nothing and does nothing.
	/// </summary>
	bool isShieldOn;
	bool isAirstrikeOn;
	/// <summary>
	/// Power left in this run; Start and onStoreClosed set it to
	/// PreferenceManager.getPlayerPower(), and each ability subtracts its cost from it.
	/// </summary>
	float currentPower;
	/// <summary>
	/// Per-use power costs chosen by setPowerValues from upgrade levels; as ints they stay 0 until
	/// updateHUD runs.
	/// </summary>
	int pAirstrikePower;
	int pMinesPower;
	int pInvulPower;
	public AudioSource plusBtnSound;
	public AudioSource airstrikeLaunchSound;
	public AudioSource minePlotSound;
	public GameObject gunReloadDialog;
	bool isSharkMarkActive;
	public GameObject crossHair;
	public GameObject sharkBite;


	/// <summary>
	/// The handlers are hooked to static events, so OnDisable must remove each one, or a disabled
	/// HUD would still receive kills, game over and store callbacks.
	/// </summary>
	void OnEnable(){
		PlayerScript.OnShieldDisabled +=onShieldDisabled;
		PlayerScript.OnGameOver+=gameOver;
		AirStrikeScript.OnAirstrikeComplete+=OnAirStrikeComplete;
		BaseSharkScript.OnEnemyKilled+=OnEnemyKilled;
		EnemyScript.OnEnemyKilled+=OnEnemyKilled;
		NewStoreScript.OnStorePlayPressed+=onStoreClosed;

	}

	void OnDisable(){
		PlayerScript.OnShieldDisabled -=onShieldDisabled;
		PlayerScript.OnGameOver-=gameOver;
		AirStrikeScript.OnAirstrikeComplete-=OnAirStrikeComplete;
		BaseSharkScript.OnEnemyKilled-=OnEnemyKilled;
		EnemyScript.OnEnemyKilled-=OnEnemyKilled;
		NewStoreScript.OnStorePlayPressed-=onStoreClosed;
	}
	/// <summary>
	/// Raised only while PreferenceManager reports the game tutorial as not yet shown; they have no
	/// default handler, so every raise is null-checked.
	/// </summary>
	public static event Action OnShieldPressed;
	public static event Action OnRefillBtnPressed;
	public static event Action OnMissilePressed;

	void Start(){
		AdManager.showChartBoost();
		updatePowerCapacity();
	}

	void setCurrentSceneValue(){
		Constants.Current_Scene=Constants.Android_Scene.GAMEPLAY;
	}

	/// <summary>
	/// Resumes play after the store: clears the airstrike lock, reloads player stats, restores aim
	/// and crosshair and refills power to full capacity before spawning restarts.
	/// </summary>
	public void onStoreClosed(){
		Methods.resumeGame();
		Constants.Current_Scene=Constants.Android_Scene.GAMEPLAY;
		resetPowers();
		player.updatePlayerDetails();

		aim.SetActive(true);
		crossHair.SetActive(true);
		updatePowerCapacity();
		player.spawnManager.startSpawning();
	}

	/// <summary>
	/// Refreshes every text field and recomputes ability costs; it is the only caller of
	/// setPowerValues.
	/// </summary>
	public void updateHUD(){
		UpdateEnemyCount();
		Methods.UpdateText(txtLvl,"Level:"+PreferenceManager.getLevelNumber());
		UpdateCoin();
		UpdateCash();
		setPowerValues();


	}



	void updatePowerCapacity(){
		  currentPower=PreferenceManager.getPlayerPower();
		updatePowerBar();

	}

	public void OnPausePressed(){
		Methods.pauseGame();

	}
	public void OnResumePressed(){
		Methods.resumeGame();
	}


	public void OnInvulPressed(){
		// A shield needs enough power and no shield already up; e.g. power 50 and cost 30 leave
		// 20, and the bar shrinks to match.
		if (currentPower>=pInvulPower){
		if (!isShieldOn){
			currentPower-=pInvulPower;
			updatePowerBar();
			player.enableShield();
			isShieldOn=true;
			Methods.playSound(plusBtnSound);
			if (!PreferenceManager.getGameTutorialShown()){
				if (OnShieldPressed!=null)
				OnShieldPressed();
			}
				}
		}
	}
	
	public void OnAirStrikePressed(){
		// The airstrike lock stays set until AirStrikeScript.OnAirstrikeComplete clears it, so
		// only one strike runs at a time.
		if (currentPower>=pAirstrikePower){
		if (!isAirstrikeOn){
				currentPower-=pAirstrikePower;
			updatePowerBar();
			airstrike.launchStrike();
			isAirstrikeOn=true;
			Methods.playSound(airstrikeLaunchSound);
				}
		}
	}
	
	public void OnLaserMissilePressed(){
		if (currentPower>=pMinesPower){
			// The missile is refused when no enemy units remain; unlike shield and airstrike it
			// has no lock and can be fired again while power lasts.
			if (LMC.g_enemyUnitsRemaining>0 ){
				currentPower-=pMinesPower;
				updatePowerBar();
			int l=PreferenceManager.getLaserLevel();
			// Laser damage is set globally before firing: 100 plus 5 per laser level, e.g. level 4
			// gives 120.
			Constants.LASER_DAMAGE=100+l*5;
			mine.fireMissile(player.transform.position);
			Methods.playSound(minePlotSound);
			if (!PreferenceManager.getGameTutorialShown()){
				if (OnMissilePressed!=null)
					OnMissilePressed();
			}
				}
		}
	}
	public void On3(){
	}


	public void OnHealthBtnPressed(){
		// Both checks must pass, so a press at full health costs no coins; health is set straight
		// to MAX_HEALTH rather than raised by a fixed amount.
		if (PreferenceManager.getPlayerCoins()>=STATCONSTANTS.HEALTH_REFILL_PRICE){
		if (player.getHealth()<STATCONSTANTS.MAX_HEALTH){
			PreferenceManager.decrementPlayerCoins(STATCONSTANTS.HEALTH_REFILL_PRICE);
			player.setHealth(STATCONSTANTS.MAX_HEALTH);
			updateHealthBar(STATCONSTANTS.MAX_HEALTH);
			UpdateCoin();
			Methods.playSound(plusBtnSound);
						}
		}
	}


	public void OnPowerUpBtnPressed(){
		Debug.Log ("Pressed");
		if (PreferenceManager.getPlayerCoins()>=STATCONSTANTS.POWER_REFILL_PRICE){
				// Power is set to STATCONSTANTS.MAX_POWER while the bar divides by getPlayerPower,
				// so the bar reads full only when those two values are equal.
				if (currentPower<STATCONSTANTS.MAX_POWER){
					currentPower=STATCONSTANTS.MAX_POWER;
				PreferenceManager.decrementPlayerCoins(STATCONSTANTS.POWER_REFILL_PRICE);
					updatePowerBar();
					UpdateCoin();
					Methods.playSound(plusBtnSound);
				if (!PreferenceManager.getGameTutorialShown()){
						if (OnRefillBtnPressed!=null)
							OnRefillBtnPressed();
					}
				}
		}
	}

	void OnEnemyKilled(){
		UpdateEnemyCount();
	}

	void UpdateEnemyCount(){

		// A negative count leaves the previous text on screen.
		if (LMC.g_enemyUnitsRemaining>=0){
			Methods.UpdateText(txtEnemyCount,(LMC.g_enemyUnitsRemaining)+"");
		}
	}

	void UpdateCoin(){
		Methods.UpdateText(txtCoin,(PreferenceManager.getPlayerCoins())+"");
	}

	void UpdateCash(){
		Methods.UpdateText(txtCash,(PreferenceManager.getPlayerCash())+"");
	}

	void OnAirStrikeComplete(){
		isAirstrikeOn=false;
	}

	void onShieldDisabled(){
		isShieldOn=false;
	}

	void updatePowerBar(){
		// The bar's x scale is the fraction of capacity left, e.g. 30 of 120 gives 0.25; y and z
		// stay 1.
		PowerBar.transform.localScale=new Vector3(currentPower/(PreferenceManager.getPlayerPower()),1,1);
	}

	public void updateHealthBar(float currentHealth){
		HealthBar.transform.localScale=new Vector3(currentHealth/(PreferenceManager.getPlayerHealth()),1,1);
	}

	void setPowerValues(){
		// Each ability's cost follows its own upgrade level: above LV_POWER_ADVANCED gives
		// ADVANCED_POWER, otherwise above LV_POWER_INTERMEDIATE gives INTERMEDIATE_POWER,
		// otherwise PRIMARY_POWER; the tests are strict, so a level equal to a threshold drops to
		// the lower tier.
		if (PreferenceManager.getAirStrikeLevel()>STATCONSTANTS.LV_POWER_ADVANCED){
			pAirstrikePower=STATCONSTANTS.ADVANCED_POWER;
		}
		else if (PreferenceManager.getAirStrikeLevel()>STATCONSTANTS.LV_POWER_INTERMEDIATE){
			pAirstrikePower=STATCONSTANTS.INTERMEDIATE_POWER;
		}
		else{
			pAirstrikePower=STATCONSTANTS.PRIMARY_POWER;
		}

		if (PreferenceManager.getShieldLevel()>STATCONSTANTS.LV_POWER_ADVANCED){
			pInvulPower=STATCONSTANTS.ADVANCED_POWER;
		}
		else if (PreferenceManager.getShieldLevel()>STATCONSTANTS.LV_POWER_INTERMEDIATE){
			pInvulPower=STATCONSTANTS.INTERMEDIATE_POWER;

		}
		else{
			pInvulPower=STATCONSTANTS.PRIMARY_POWER;

		}

		if (PreferenceManager.getMinesLevel()>STATCONSTANTS.LV_POWER_ADVANCED){
			pMinesPower=STATCONSTANTS.ADVANCED_POWER;
		}
		else if (PreferenceManager.getMinesLevel()>STATCONSTANTS.LV_POWER_INTERMEDIATE){
			pMinesPower=STATCONSTANTS.INTERMEDIATE_POWER;

		}
		else{
			pMinesPower=STATCONSTANTS.PRIMARY_POWER;

		}
	}

	/// <summary>
	/// Only the airstrike lock is cleared; isShieldOn keeps its value.
	/// </summary>
	public void resetPowers(){
	
		isAirstrikeOn=false;
	}

	/// <summary>
	/// Both this and lvlComplete show the same levelFailComplete panel; this one also pauses,
	/// refreshes the top bar and sets Constants.isGameOver to true, where lvlComplete sets it
	/// false.
	/// </summary>
	void gameOver(){
		
		bar.updateCashAndGemsWithoutTween();
		player.hitSprite.gameObject.SetActive(false);
		Methods.pauseGame();
		Constants.isGameOver=true;
		hudItems.SetActive(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		levelFailComplete.gameObject.SetActive(true);

	}
	public void lvlComplete(){


		player.hitSprite.gameObject.SetActive(false);
		Constants.isGameOver=false;
		hudItems.SetActive(false);
		aim.SetActive(false);
		crossHair.SetActive(false);
		levelFailComplete.gameObject.SetActive(true);
	}

	public void disableLvlComplete(){
		
		levelFailComplete.gameObject.SetActive(false);

		aim.SetActive(true);
		crossHair.SetActive(true);
		
	}

	/// <summary>
	/// Opens the store over gameplay without pausing or hiding hudItems; onStoreClosed restores the
	/// aim and crosshair.
	/// </summary>
	public void showStore(){
		
		
		Constants.StoreFromMenu=false;
		Constants.Current_Scene=Constants.Android_Scene.STORE;

		aim.SetActive(false);
		crossHair.SetActive(false);
		store.gameObject.SetActive(true);
	}

	public void ShowDistanceShot(){
	}


	public void ShowHeadShot(){
	}

	void onDistanceTextShowComplete(){
		LeanTween.scale(distaceShot,new Vector2(1f,1f), 0.4f);
		distaceShot.SetActive(false);
	}
	void onHeadTextShowComplete(){
		LeanTween.scale(headShot,new Vector2(1f,1f), 0.4f);
		headShot.SetActive(false);
	}

	/// <summary>
	/// Pauses and hides the HUD; onPauseNo resumes play and onPauseYes leaves for the Menus scene.
	/// </summary>
	public void onBackPause(){
		aim.SetActive(false);
		crossHair.SetActive(false);

		Methods.pauseGame();
		hudItems.SetActive(false);
			pausePanel.SetActive(true);
			player.hitSprite.gameObject.SetActive(false);
	}

	public void onPauseYes(){
		Methods.resumeGame();
		Constants.reset();
		Application.LoadLevel("Menus");
	}
	public void onPauseNo(){
		// A pending shark-bite overlay is shown once on resume and its flag cleared.
		if (isSharkMarkActive){
			isSharkMarkActive=false;
		sharkBite.SetActive(true);
		}
		aim.SetActive(true);
		crossHair.SetActive(true);
		Methods.resumeGame();
		disableEnableHudCamera();

		// hudItems stay hidden while the store is still open under the pause panel.
		if (!store.gameObject.activeSelf){
		hudItems.SetActive(true);
		}
		Debug.Log ("InResumeeeeeee");
		pausePanel.SetActive(false);
	}
	public void disableEnableHudCamera(){
		// Turning the camera off and on restarts it; the HUDLayer bit is then ORed into the
		// culling mask, e.g. layer 8 adds 256, and other layers keep their state.
		hudCamera.enabled=false;
		hudCamera.enabled=true;
		hudCamera.camera.cullingMask |=1<<LayerMask.NameToLayer("HUDLayer");
	}
}
