/*
 * Moves the game from a finished level to the next one in the same scene. Between enable and
 * disable it listens for the spawn manager's level-completed event and the end screen's continue
 * event. On completion it puts the player away, resets HUD powers, advances the saved level
 * number, disables player control and shows the HUD's completion. Continue restarts the player and
 * gives control back.
 */
using UnityEngine;

public class LevelSwitchHandler : MonoBehaviour
{
	
	public PlayerScript player;
	
	public HudScript hud;
	
	public Transform[] levelStartingPositions;
	
	public EnemySpawnManager[] levelSpawnManagers;
	
	private Transform currentStartPos;
	
	private EnemySpawnManager currentSpawnManager;
	
	private int moveCounter = 1;
	
	void OnEnable()
	{
		EnemySpawnManager.OnLevelCompleted += OnLevelComplete;
		LevelCompleteFailScript.OnContinuePressed += onContinuePressed;
	}
	
	void OnDisable()
	{
		EnemySpawnManager.OnLevelCompleted -= OnLevelComplete;
		LevelCompleteFailScript.OnContinuePressed -= onContinuePressed;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void startMovement()
	{
		// Starting at 0 always selects the first start position and spawn manager.
		// incrementCounter then wraps at the spawn manager count, so with 3 managers the counter
		// goes 0, 1, 2, 0.
		moveCounter = 0;
		currentStartPos = levelStartingPositions[moveCounter%8];
		currentSpawnManager = levelSpawnManagers[moveCounter%8];
		player.directStart();
		incrementCounter();
	}
		
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnLevelComplete ()
	{
		player.hideGuns();
		hud.resetPowers();
		

		
		// The level number moves on here, before the end screen opens.
		PreferenceManager.setLevelNumber(PreferenceManager.getLevelNumber() + 1);
		player.controlScript.enabled = false;
		hud.lvlComplete();
	}
	
	private void incrementCounter()
	{
		moveCounter++;
		moveCounter = moveCounter >= levelSpawnManagers.Length ? 0 : moveCounter;
	}
	
	private int getRandomStartingPosition()
	{
		return Random.Range(0, levelSpawnManagers.Length);
	}
	
	public void onContinuePressed()
	{
		player.directStart();
		player.controlScript.enabled = true;
	}
}
