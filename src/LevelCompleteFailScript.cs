/*
 * Runs the end-of-level screen for both a win and a loss. Each time it is enabled it hides the
 * HUD, silences enemies, starts a chain of tweens and saves XP. It then fills the level, score and
 * headshot labels and zeroes the per-level counters in Constants, and setValues works out and
 * credits the rewards and picks the win or fail buttons. Every tween runs on estimated real time,
 * so the screen animates while the game is paused. Its buttons lead to OnRetry, OnHome, OnNext or
 * onLevelSelection, and OnNext hands play back through the static OnContinuePressed event.
 */
using UnityEngine;
using System.Collections;

public class LevelCompleteFailScript : MonoBehaviour 
{
		
	public RateUsScript rateUs;
	
	public HudScript hud;
	
	public PlayerScript player;
	
	public AudioSource failSound;
	
	public AudioSource completeSound;

	private EnemySpawnManager spawnManager;
		
	private bool IslevelFail = true;
	
	private int Cash = 200;
	
	private int Coins = 3;

	private int PlayerHealth = 100;
	
	private int EnemyScore = 20;

	private int TankScore = 3;
	
	private int HelicopterScore = 2;
	
	public float tweenTime = 0.5f;
		
	public TextMesh CashText;
	
	public TextMesh CoinsText;
	
	public TextMesh PlayerHealthText;
	
	public GameObject WinText;
	
	public GameObject FailText;
	
	public GameObject btnRetry;
	
	public GameObject btnContinue;

	/// <summary>
	/// Static, so a handler stays attached across scene loads and screen instances until its owner
	/// removes it; LevelSwitchHandler adds and removes its own in OnEnable and OnDisable.
	/// </summary>
	public static event System.Action OnContinuePressed;

	private Constants.Medals MEDAL;
	/// <summary>
	/// Index into DestroyText and DestroySections. OnEnable sets it back to 0 and animDone moves it
	/// on by one per call.
	/// </summary>
	private int counter = 0;

	public float CountsAnimDuration = 0.2f;
	public float ObjectsAnimDuration = 0.2f;

	public tk2dCamera CameraLevelWinFail;

	public GameObject medalParent;

	public GameObject LevelSelectionPanel;

	public GameObject OtherRoot;

	public GameObject[] DestroySections;
	public GameObject[] DestroyText;

	public tk2dSpriteAnimator WinAnimation;

	public GameObject MissionCount;
	public GameObject HeadshotCount;
	public GameObject ScoreCount;
	public GameObject CoinImage;
	public GameObject CashImage;

	public GameObject CoinValueText;
	public GameObject CashValueText;
	public GameObject StatsPanel;
	public GameObject RewardsPanel;
	public TextMesh txtLevel;
	public TextMesh txtHeadshots;
	public TextMesh txtScore;
	public GameObject VictoryText;
	private TopBarScript bar;

	void Start () 
	{
	}

	void OnEnable()
	{		
		AdManager.ShowAdmobBanner();

		// Stays true until OnHome clears it on the way back to the menu.
		Constants.fromLevelComplete = true;

		hud.gameObject.SetActive(false);

		Constants.Current_Scene = Constants.Android_Scene.LEVELFAILCOMPLETE;
		
		stopAllEnemySounds();

		// Cleared before the tween chain starts, so an index left over from an earlier showing is
		// not reused.
		counter = 0;
		animateStats();

		// XP counts kills as total enemies minus those still alive. This call and getScore must
		// run before totalEnemies is zeroed further down, or both would see zero kills.
		STATCONSTANTS.calculateAndSaveXp(Constants.totalEnemies - LMC.g_enemyUnitsRemaining,0);
		STATCONSTANTS.updateXpLevel();
		checkUnlockedGuns();

		// Looked up by name on every enable and kept for onLevelSelection, which shows the bar
		// again.
		bar = GameObject.Find("TopBar").GetComponent<TopBarScript>();

		bar.updateBars();
		bar.btnBack.gameObject.SetActive(false);
		// The level number is already advanced on a win, so a win shows one less: the level just
		// played.
		txtLevel.text = (PreferenceManager.getLevelNumber() - (Constants.isGameOver ? 0 : 1)).ToString();
		txtScore.text = getScore().ToString();
		txtHeadshots.text = Constants.HeadShots.ToString();
		// Reset only after XP, score and headshots have been read, so the next level starts
		// counting from zero.
		Constants.totalEnemies = 0;
		Constants.totalSpawn = 0;
		Constants.HeadShots = 0;
		
		// A level finished without being hit adds one to the saved untouchable count.
		if(!Constants.isGotHit)
		{
			PreferenceManager.upgradeUntouchable(1);
			int untouchable= PreferenceManager.getUntouchable();
			Debug.Log("===================Untouchable================="+untouchable);
		}
		
		setValues();	
	   Debug.Log("Has rated us: "+PreferenceManager.HasRatedUs);
		// The rate prompt appears on every SHOW_RATEUS_VALUE-th end screen until the player has
		// rated; with a value of 3 it shows on the 3rd, 6th and 9th screens.
		if(!PreferenceManager.HasRatedUs)
		{
		  Constants.RATEUS_COUNTER += 1;
		  if(Constants.RATEUS_COUNTER%Constants.SHOW_RATEUS_VALUE == 0)
		  {
			rateUs.gameObject.SetActive(true);
		  }	
		}
	}

	private Constants.Medals calculateMedals(float levelTime)
	{
		// Medal thresholds scale with the enemy count. For example, 9 enemies at a per-kill time
		// of 5 give a required 45, a gold limit of Ceil(22.5) = 23 and a silver limit of Ceil(36)
		// = 36. With zero enemies both limits are 0, so only a time of 0 or less earns gold.
		float requiredTime = Constants.totalEnemies * Constants.TIME_PER_KILL;

		float goldTime = Mathf.Ceil(requiredTime * 0.5f);

		float silverTime = Mathf.Ceil(requiredTime * 0.8f);

		if(levelTime <= goldTime)
			return Constants.Medals.GOLD;
		else if(levelTime <= silverTime)
			return Constants.Medals.SILVER;

		return Constants.Medals.BRONZE;
	}

	private void checkUnlockedGuns()
	{
		int level = PreferenceManager.getXpLevel();

		for(int i=1; i<4; i++)
		{
			if(level >= STATCONSTANTS.GunUnlockXp[i])
			{
			}
		}
	}
	
	private int getScore()
	{
		Debug.Log("Total : " +Constants.totalEnemies);

		Debug.Log("Remaining : " +LMC.g_enemyUnitsRemaining);


		// Each kill is worth 50, so 20 enemies with 5 left gives 15 * 50 = 750.
		int score = (Constants.totalEnemies - LMC.g_enemyUnitsRemaining) * 50;
		
		return score;
	}	
	
	private void animateStats()
	{
		// First link of the tween chain. OtherRoot slides in, then VictoryText moves while
		// MissionCount pulses, followed by HeadshotCount, ScoreCount, the coin pair and the cash
		// pair, each starting from the previous one's completion.
		LeanTween.moveLocalY(OtherRoot, -85f, 0.5f)
					.setEase(LeanTweenType.easeOutBack)
					.setUseEstimatedTime(true)
					.setOnComplete(MissionCountAnim);
	}

	private void MissionCountAnim()
	{
		LeanTween.moveLocalY(VictoryText, 0f, 0.7f).setUseEstimatedTime(true).setOnComplete(PlayWinAnimation);
		StartCoroutine(StatAnimate());
	}

	private IEnumerator StatAnimate()
	{
		// Real time, as the tweens: the fail screen shows while the game is paused.
		float resumeAt = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < resumeAt)
			yield return null;
		// A pulse doubles the scale and shrinks it back, each half taking CountsAnimDuration, and
		// only the shrink's completion starts the next counter.
		LeanTween.scale(MissionCount, Vector3.one * 2f, CountsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(MissionCount, Vector3.one, CountsAnimDuration).setOnComplete(HeadshotCountAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
	}

	private void PlayWinAnimation()
	{
	}

	private void HeadshotCountAnim()
	{
		LeanTween.scale(HeadshotCount, Vector3.one * 2f, CountsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(HeadshotCount, Vector3.one, CountsAnimDuration).setOnComplete(ScoreCountAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
	}
	private void ScoreCountAnim()
	{
		LeanTween.scale(ScoreCount, Vector3.one*2f, CountsAnimDuration).setOnComplete(() =>{
			LeanTween.scale(ScoreCount, Vector3.one, CountsAnimDuration).setOnComplete(CoinAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
	}
	private void CashAnim()
	{
		LeanTween.scale(CashImage, Vector3.one * 2f, ObjectsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(CashImage, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
		
		LeanTween.scale(CashValueText, Vector3.one * 2f, ObjectsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(CashValueText, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);
	}
	private void CoinAnim()
	{
		LeanTween.scale(CoinImage, Vector3.one*2f, ObjectsAnimDuration).setOnComplete(()=>{
			// The coin image's shrink starts the cash pulse, while the coin text's shrink calls
			// showAdds, so the ads open while the cash pair is still pulsing.
			LeanTween.scale(CoinImage, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(CashAnim).setUseEstimatedTime(true);
		}).setUseEstimatedTime(true);

		LeanTween.scale(CoinValueText, Vector3.one * 2f, ObjectsAnimDuration).setOnComplete(()=>{
			LeanTween.scale(CoinValueText, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(showAdds);
		}).setUseEstimatedTime(true);
	}

	private void animDone()
	{
		DestroyText[counter].SetActive(true);
		LeanTween.scale(DestroySections[counter].gameObject, new Vector3(1f,1f,1f), 0.1f).setUseEstimatedTime(true);
		counter++;
	}
	
	private void showAdds()
	{
		Debug.Log("****************AdmobMopubPlayHaven-LevelWinFail");
		AdManager.ShowPHContent("level_complete");
		AdManager.ShowAdmobInterstitial();
	}

	private void  setValues()
	{	
		float health = player.getHealth();
		spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
		
		// Kill bonus is always paid, and stage-completion cash is added only on a win. For
		// example, a kill bonus of 120 and completion cash of 300 give 420 on a win and 120 on a
		// loss.
		int cash = Constants.killBonus + (Constants.isGameOver ? 0 : spawnManager.getLevelManager().calculateStageCompletionCash());
		// Coins depend on the health read above, before it is clamped.
		int coins =  spawnManager.getLevelManager().calculateStagebonus(health);
		
		CashText.text = cash.ToString();
		
		CoinsText.text = coins.ToString();
		if(health < 0)
			health = 0;
		PlayServicesManager.SubmitScore(PreferenceManager.getHeadShots(), "LEADERBOARD_ID_PLACEHOLDER");
		
		
		Debug.Log("ConstantGameOver=="+Constants.isGameOver);
		if(Constants.isGameOver)
		{
			GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Failure");
			// A loss earns no coins, and the label is written again here because it was already
			// set to the computed value.
			coins = 0;
			WinText.gameObject.SetActive(false);
			btnRetry.SetActive(true);
			btnContinue.SetActive(false);
			FailText.SetActive(true);
			WinText.gameObject.SetActive(false);
			CoinsText.text = coins.ToString();
		}
		else
		{
			// A weapon try-out ends on a win only: the previously selected gun is restored and the
			// try-out count moves on by one.
			if(Constants.isWeaponTryOut)
			{
				Constants.isWeaponTryOut = false;
				PreferenceManager.setSelectedGun(Constants.PrevWeaponId);
				PreferenceManager.CurrentWeaponTryout += 1;
			}

			GA.API.Design.NewEvent("Level" + (PreferenceManager.getLevelNumber() - 1) +":Success");
			PlayServicesManager.SubmitScore(PreferenceManager.getLevelNumber(), "LEADERBOARD_ID_PLACEHOLDER");
			WinText.gameObject.SetActive(true);
			FailText.gameObject.SetActive(false);
			btnRetry.SetActive(false);
			btnContinue.SetActive(true);
		}
		// Rewards are credited in both branches; on a loss coins is 0, so only cash is added.
		PreferenceManager.incrementPlayerCoins(coins);
		PreferenceManager.incrementPlayerCash(cash);
	}
	
	public void OnRetry()
	{
		// Energy is spent before the shared Constants state is reset and the game resumed, and
		// only then is the loading scene requested.
		EnergyHandler.Instance.consumeEnergyForLevel();
		LeanTween.moveLocalY(VictoryText, 120f, 0.1f).setUseEstimatedTime(true);
		LeanTween.moveY(medalParent, 240, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
		Constants.isGotHit = false;
		Constants.reset();
		Methods.resumeGame();
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		AdManager.LoadMopubInterstitial();	
		Application.LoadLevel("LoadingScene");
	}
	
	public void OnHome()
	{
		LeanTween.moveY(medalParent, 240, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
		Constants.isGotHit = false;
		Constants.reset();
		Methods.resumeGame();
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		Application.LoadLevel("Menus");
		// Still runs within this call after LoadLevel, so the flag is false for the menu that
		// loads.
		Constants.fromLevelComplete = false;
	}

	public void onLevelSelection()
	{
		bar.gameObject.SetActive(true);
		LeanTween.moveLocalY(VictoryText, 150f, 0.1f).setUseEstimatedTime(true);
		// False marks that the level map was opened from this screen, while MainMenu sets it true.
		Constants.LevelSwitchFromMenu = false;
		LevelSelectionPanel.SetActive(true);
		OtherRoot.SetActive(false);
	}
	
	public void OnNext()
	{
		LeanTween.moveY(medalParent, 240f, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
		Constants.isGotHit = false;
		// The scene state moves to gameplay only when a listener exists. The sound is stopped and
		// this screen hidden either way.
		if(OnContinuePressed != null)
		{
			Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
			OnContinuePressed();
		}
		
		Methods.stopSound(completeSound);
		gameObject.SetActive(false);
	}
	
	private void animateText(TextMesh txt, float val)
	{
		// Counts the label up from 0 to val over 2 seconds after a 1-second delay. valueChanged
		// truncates each step, so 149.7 shows as 149.
		LeanTween.value(gameObject, valueChanged, 0, val, 2f).setUseEstimatedTime(true).setOnUpdateParam(txt).setDelay(1f);
	}
	
	private void valueChanged(float val, object obj)
	{
		TextMesh t = (TextMesh)obj;
		t.text = ((int)val).ToString();
	}
	
	private void stopAllEnemySounds()
	{
		// Only AudioSources on the tagged objects themselves are stopped, not those on their
		// children.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		
		for(int i=0; i<enemies.Length; i++)
		{
			AudioSource[] aSources = enemies[i].GetComponents<AudioSource>();
			for(int j=0; j<aSources.Length; j++)
				Methods.stopSound(aSources[j]);
		}
	}
}
