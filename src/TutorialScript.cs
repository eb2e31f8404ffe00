/*
 * Runs an in-game tutorial until PreferenceManager records it as shown. On enable it disables the
 * power-up buttons, pauses on a welcome dialog and sets the level's enemy count to four. Dialogs
 * pause the game through the HUD, their continue handlers resume it, and Invoke delays separate
 * the steps. The steps are movement instructions, then a first shark, then one step per kill from
 * BaseSharkScript's static event: instructions, a missile-flagged shark with a missile prompt, a
 * kill-shot prompt and the completion dialog. Closing that dialog hides the tutorial and restores
 * the buttons.
 */
using UnityEngine;
public class TutorialScript : MonoBehaviour {
	public PlayerScript player;
	public GameObject bg,welcomeDialog,moveDialog,tutorialCompleteDialog,instructionDialogue,killMoreDialog,instructionArrow,missileDialog;
	public GameObject missileArrow,btnAirstrike,btnInVul,btnMines,btnHealthUp,btnPowerUp,tutorial2Dialog;
	public HudScript hud;
	EnemySpawnManager spawnManager;
	int killCounter;
	const int TOTAL_ENEMIES = 4;
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		if(!PreferenceManager.getGameTutorialShown())
		{
			// The spawn manager is looked up only when the tutorial runs. Every later spawn call
			// depends on it, so an object tagged SpawnManager must exist.
			spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
			disableAllBtns();
			welcomeDialog.SetActive(true);
			hud.OnPausePressed();
			
			BaseSharkScript.OnEnemyKilled += SharkKilled;
			// Both handlers are removed in OnDisable.
			HudScript.OnMissilePressed += OnMissileClicked;

			// Four kills finish the tutorial level, which matches the four cases counted in
			// SharkKilled.
			LMC.g_enemyUnitsRemaining = TOTAL_ENEMIES;
			Constants.totalEnemies = TOTAL_ENEMIES;
		}
		else
		{
			this.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Also runs when OnEnable deactivates a tutorial that was already shown. Removing handlers
	/// that were never added does nothing.
	/// </summary>
	void OnDisable()
	{
		BaseSharkScript.OnEnemyKilled -= SharkKilled;
		HudScript.OnMissilePressed -= OnMissileClicked;
	}

	void showTutorialTwo()
	{
		hud.OnPausePressed();
		tutorial2Dialog.SetActive(true);
	}

	void onTutorial2DialogPressed()
	{
		enableAllBtns();
		tutorial2Dialog.SetActive(false);
		hud.OnResumePressed();
		bg.SetActive(false);
	}
	
	public void  OnWelcomeContinuePressed()
	{
		hud.OnResumePressed();
		welcomeDialog.SetActive(false);
		bg.SetActive(false);
		hud.onStoreClosed();
		Invoke("showMovementDialog",3);
	}
	
	public void showMovementDialog()
	{
		bg.SetActive(true);
		moveDialog.SetActive(true);
		hud.OnPausePressed();
	}

	public void OnTouchContinuePressed()
	{
		bg.SetActive(false);
		moveDialog.SetActive(false);
		player.controlScript.isMovementDisabled = false;
		hud.OnResumePressed();
		Invoke("spawnEnemiesForTutorial",2);
	}

	public void spawnEnemiesForTutorial()
	{
		spawnManager.spawnTutorialSharks(1,false);
	}

	void missileEnemySpawn()
	{
		Constants.isTutorialMissileShot = true;
		spawnManager.spawnTutorialSharks(1,false);
	}
	void SharkKilled()
	{
		killCounter++;
		// Each kill schedules the next step: kill 1 shows instructions after 3 s; kill 2 spawns a
		// missile shark at 3 s and shows its prompt at 5 s; kill 3 shows the kill-shot prompt at 3
		// s; kill 4 shows completion after 2 s. Further kills match no case.
		switch(killCounter)
		{
		case 1:
			Invoke("showInstructionDialog",3f);
			break;

		case 2:
			Invoke("missileEnemySpawn",3);
			Invoke("showMissileDialog",5);
			break;

		case 3:
			Invoke("showKillShotDialog",3);
			break;

		case 4:
			Invoke("showTutorialCompleteDialog",2);
			break;
		}

	}

	void showMissileDialog()
	{
		enableCollider(btnMines,true);
		hud.OnPausePressed();
		missileDialog.SetActive(true);
		missileArrow.SetActive(true);
		// Estimated time runs on real time rather than scaled time, so the arrow keeps animating
		// even if the pause stops the time scale.
		LeanTween.moveX(missileArrow,missileArrow.transform.position.x-50,0.2f).setLoopPingPong().setUseEstimatedTime(true);

	}

	void OnMissileClicked()
	{
		// The mines button is the only one re-enabled for the missile step, and it is switched off
		// again once pressed.
		enableCollider(btnMines,false);
		hud.OnResumePressed();
		missileDialog.SetActive(false);
		missileArrow.SetActive(false);
	}

	void showKillShotDialog()
	{
		hud.OnPausePressed();
		killMoreDialog.SetActive(true);
	}

	void OnKillShotContinuePressed()
	{
		hud.OnResumePressed();
		killMoreDialog.SetActive(false);
		spawnManager.spawnTutorialSharks(1,true);
	}

	public void showInstructionDialog()
	{
		instructionDialogue.SetActive(true);
		instructionArrow.SetActive(true);
		LeanTween.moveX(instructionArrow,-100,0.2f).setLoopPingPong().setUseEstimatedTime(true);

		hud.OnPausePressed();

	}
	

	public void OnRojerThat()
	{
		hud.OnResumePressed();
		instructionArrow.SetActive(false);
		instructionDialogue.SetActive(false);
		spawnManager.spawnTutorialSharks(1,false);
	}
	
	public void showTutorialCompleteDialog()
	{
		bg.SetActive(true);
		// The shown flag is saved here as well as on continue, so leaving at the completion dialog
		// still counts as done.
		PreferenceManager.setGameTutorialShown();
		hud.OnPausePressed();
		tutorialCompleteDialog.SetActive(true);
	}

	
	public void onTutorialContinuePressed()
	{
		bg.SetActive(false);
		hud.OnResumePressed();
		tutorialCompleteDialog.SetActive(false);
		this.gameObject.SetActive(false);
		PreferenceManager.setGameTutorialShown();
		Invoke("lvlComplete",2);
		enableAllBtns();
	}

	public void lvlComplete()
	{
		spawnManager.tutorialLevelComplete();
	}

	private void disableAllBtns()
	{
		enableCollider(btnInVul,false);
		enableCollider(btnMines,false);
		enableCollider(btnHealthUp,false);
		enableCollider(btnPowerUp,false);
		enableCollider(btnAirstrike,false);

	}
	
	public void enableAllBtns()
	{
		enableCollider(btnInVul,true);
		enableCollider(btnMines,true);
		enableCollider(btnHealthUp,true);
		enableCollider(btnPowerUp,true);
		enableCollider(btnAirstrike,true);
	
	}
	
	void enableCollider(GameObject btn,bool flag)
	{
		btn.collider.enabled = flag;
	}
}
