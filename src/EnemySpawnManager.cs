using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawns a level's enemies from their pools (tag SpawnManager) and tells LevelSwitchHandler when
/// the level is won. The per-level arrays hold level 1 first and wrap past their end, so level 16
/// of a 15-entry array plays as level 1.
/// </summary>
public class EnemySpawnManager : MonoBehaviour
{
	/// <summary>
	/// Raised exactly once a level: LevelSwitchHandler advances the level number on it.
	/// </summary>
	public static event Action OnLevelCompleted;

	// Indexes of the spawn list; also the order of the counts in buildSpawnList.
	const int BLACK_SHARK = 0;
	const int GREEN_SHARK = 1;
	const int GRAY_SHARK = 2;
	const int ORANGE_SHARK = 3;
	const int SOLDIER = 4;
	const int COMMANDO = 5;
	const int COPTER = 6;

	// The last kill of a level is seen dying before the win screen opens.
	const float LEVEL_COMPLETE_DELAY = 2.0f;

	public Transform[] spawnPoints;

	public BlackSharkScript blackSharkPrefab;
	public GreenSharkScript greenSharkPrefab;
	public GraySharkScript graySharkPrefab;
	public OrangeSharkScript orangeSharkPrefab;
	public BossSharkScript bossPrefab;
	public EnemySoldierScript soldierPrefab;
	public EnemyCommandoScript commandoPrefab;
	public EnemyCopterScript copterPrefab;

	/// <summary>
	/// The boss walks through this object's children before it attacks.
	/// </summary>
	public GameObject bossWayPoints;

	// How many of each enemy a level has.
	public int[] blackSharks;
	public int[] greenSharks;
	public int[] graySharks;
	public int[] orangeSharks;
	public int[] soldiers;
	public int[] commandos;
	public int[] copters;
	/// <summary>
	/// Black sharks that come as kill shots after the level's other enemies.
	/// </summary>
	public int[] killShots;
	/// <summary>
	/// Bosses come last, once every other enemy is dead and recycled.
	/// </summary>
	public int[] bosses;

	// The health of one enemy of the level.
	public float[] sharkHealth;
	public float[] bossHealth;
	public float[] enemyHealth;

	public float enemyStopDistance;

	public float tutorialHealth;

	public float firstSpawnDelay = 2.0f;
	public float spawnInterval = 3.0f;

	List<int> levelSpawns = new List<int>();
	int levelIndex;
	int levelKillShots;
	int levelBosses;
	int spawnPointIndex;

	// A normal level is running: its last kill completes it.
	bool isLevelRunning;
	// The level is won or lost; nothing raises OnLevelCompleted again until the next startSpawning.
	bool isLevelOver;

	LevelManager levelManager = new LevelManager(false);

	void Awake()
	{
		// Pools are created before the first startSpawning, which LevelSwitchHandler calls from
		// MouseLook's Start.
		Component[] prefabs = { blackSharkPrefab, greenSharkPrefab, graySharkPrefab, orangeSharkPrefab, bossPrefab, soldierPrefab, commandoPrefab, copterPrefab };
		foreach (Component prefab in prefabs)
		{
			if (prefab != null)
				prefab.CreatePool();
		}
	}

	void OnEnable()
	{
		BaseSharkScript.OnEnemyKilled += OnEnemyKilled;
		EnemyScript.OnEnemyKilled += OnEnemyKilled;
		PlayerScript.OnGameOver += OnGameOver;
	}

	void OnDisable()
	{
		BaseSharkScript.OnEnemyKilled -= OnEnemyKilled;
		EnemyScript.OnEnemyKilled -= OnEnemyKilled;
		PlayerScript.OnGameOver -= OnGameOver;
	}

	public LevelManager getLevelManager()
	{
		return levelManager;
	}

	/// <summary>
	/// Sets the level's counts and starts spawning. Until the game tutorial has been shown it does
	/// nothing: TutorialScript sets the counts of level 1 and spawns its sharks itself.
	/// </summary>
	public void startSpawning()
	{
		if (!PreferenceManager.getGameTutorialShown())
		{
			Debug.Log("Tutorial level: TutorialScript spawns the sharks");
			return;
		}

		// HudScript.onStoreClosed calls this again while a level runs; that level goes on.
		if (isLevelRunning)
			return;

		isLevelRunning = true;
		isLevelOver = false;
		CancelInvoke("raiseLevelCompleted");

		levelIndex = Mathf.Max(0, PreferenceManager.getLevelNumber() - 1);
		buildSpawnList();
		levelKillShots = levelValue(killShots);
		levelBosses = levelValue(bosses);

		// The win screen pays the kill bonus of the level just played; Next comes here without
		// Constants.reset().
		Constants.killBonus = 0;
		Constants.totalEnemies = levelSpawns.Count + levelKillShots + levelBosses;
		Constants.TOTAL_BOSSES = levelBosses;
		LMC.g_enemyUnitsRemaining = Constants.totalEnemies;
		levelManager = new LevelManager(levelBosses > 0);

		Debug.Log("Level " + PreferenceManager.getLevelNumber() + " enemies: " + Constants.totalEnemies + " bosses: " + levelBosses);

		StopCoroutine("spawnRoutine");
		StartCoroutine("spawnRoutine");
	}

	/// <summary>
	/// Spawns count black sharks at once. Kill shots set Constants.isTutorialKillShot, so bullets do
	/// no damage until the kill-shot movement clears it and shows the target.
	/// </summary>
	public void spawnTutorialSharks(int count, bool killShot)
	{
		if (killShot)
			Constants.isTutorialKillShot = true;

		for (int i = 0; i < count; i++)
		{
			Transform point = nextSpawnPoint();
			blackSharkPrefab.Spawn(point.position, point.rotation).OnBlackSharkSpawn(tutorialHealth, killShot);
		}
	}

	/// <summary>
	/// Completes the level: called by TutorialScript at the end of the tutorial and by
	/// BaseSharkScript after the last boss is recycled.
	/// </summary>
	public void tutorialLevelComplete()
	{
		raiseLevelCompleted();
	}

	void raiseLevelCompleted()
	{
		// A second raise would advance the level number twice.
		if (isLevelOver)
			return;

		isLevelOver = true;
		isLevelRunning = false;
		StopCoroutine("spawnRoutine");
		Debug.Log("Level completed");

		if (OnLevelCompleted != null)
		{
			OnLevelCompleted();
		}
	}

	void OnEnemyKilled()
	{
		// A boss level ends through tutorialLevelComplete once its last boss is recycled.
		if (isLevelRunning && levelBosses == 0 && LMC.g_enemyUnitsRemaining <= 0)
		{
			isLevelRunning = false;
			Invoke("raiseLevelCompleted", LEVEL_COMPLETE_DELAY);
		}
	}

	void OnGameOver()
	{
		isLevelOver = true;
		isLevelRunning = false;
		StopCoroutine("spawnRoutine");
		CancelInvoke("raiseLevelCompleted");
	}

	IEnumerator spawnRoutine()
	{
		yield return new WaitForSeconds(firstSpawnDelay);

		for (int i = 0; i < levelSpawns.Count; i++)
		{
			spawnEnemy(levelSpawns[i]);
			yield return new WaitForSeconds(spawnInterval);
		}

		for (int i = 0; i < levelKillShots; i++)
		{
			Transform point = nextSpawnPoint();
			blackSharkPrefab.Spawn(point.position, point.rotation).OnBlackSharkSpawn(levelValue(sharkHealth), true);
			yield return new WaitForSeconds(spawnInterval);
		}

		if (levelBosses > 0)
		{
			// The bosses wait until the other sharks are dead and recycled.
			while (LMC.g_enemyUnitsRemaining > levelBosses || GameObject.FindGameObjectsWithTag("dead").Length > 0)
			{
				yield return null;
			}

			for (int i = 0; i < levelBosses; i++)
			{
				Transform point = nextSpawnPoint();
				bossPrefab.Spawn(point.position, point.rotation).OnBossSpawn(levelValue(bossHealth), false, bossWayPoints);
				yield return new WaitForSeconds(spawnInterval);
			}
		}
	}

	void spawnEnemy(int type)
	{
		Transform point = nextSpawnPoint();
		float health = type < SOLDIER ? levelValue(sharkHealth) : levelValue(enemyHealth);

		switch (type)
		{
			case BLACK_SHARK:
				blackSharkPrefab.Spawn(point.position, point.rotation).OnBlackSharkSpawn(health, false);
				break;
			case GREEN_SHARK:
				greenSharkPrefab.Spawn(point.position, point.rotation).OnGreenSharkSpawn(health, false);
				break;
			case GRAY_SHARK:
				graySharkPrefab.Spawn(point.position, point.rotation).OnGrayShark(health, false);
				break;
			case ORANGE_SHARK:
				orangeSharkPrefab.Spawn(point.position, point.rotation).OnOrangeSharkSpawn(health, false);
				break;
			case SOLDIER:
				EnemySoldierScript soldier = soldierPrefab.Spawn(point.position, point.rotation);
				soldier.onSpawn(health, enemyStopDistance);
				soldier.onSpawn();
				break;
			case COMMANDO:
				commandoPrefab.Spawn(point.position, point.rotation).onSpawn(health, enemyStopDistance);
				break;
			case COPTER:
				copterPrefab.Spawn(point.position, point.rotation).onCopterSpawn(health, enemyStopDistance);
				break;
		}
	}

	/// <summary>
	/// One of each type in turn, so the types mix: 2 black sharks, 1 green shark and 1 soldier
	/// spawn as black, green, soldier, black.
	/// </summary>
	void buildSpawnList()
	{
		int[] counts = {
			levelValue(blackSharks),
			levelValue(greenSharks),
			levelValue(graySharks),
			levelValue(orangeSharks),
			levelValue(soldiers),
			levelValue(commandos),
			levelValue(copters)
		};

		levelSpawns.Clear();
		bool added = true;
		while (added)
		{
			added = false;
			for (int type = 0; type < counts.Length; type++)
			{
				if (counts[type] > 0)
				{
					levelSpawns.Add(type);
					counts[type]--;
					added = true;
				}
			}
		}
	}

	Transform nextSpawnPoint()
	{
		Transform point = spawnPoints[spawnPointIndex % spawnPoints.Length];
		spawnPointIndex++;
		return point;
	}

	int levelValue(int[] values)
	{
		if (values == null || values.Length == 0)
			return 0;
		return values[levelIndex % values.Length];
	}

	float levelValue(float[] values)
	{
		if (values == null || values.Length == 0)
			return 0f;
		return values[levelIndex % values.Length];
	}
}
