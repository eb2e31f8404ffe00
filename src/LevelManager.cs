using UnityEngine;

/// <summary>
/// The rewards of the level being played, which EnemySpawnManager.getLevelManager() hands to the win
/// and fail screen: stage completion cash and the coins bonus.
/// </summary>
public class LevelManager
{
	// Health at or above this part of the player's full health earns the good health bonus.
	const float GOOD_HEALTH_PART = 0.5f;

	bool isBossLevel;

	public LevelManager(bool pIsBossLevel)
	{
		isBossLevel = pIsBossLevel;
	}

	/// <summary>
	/// A random amount from MIN_LIMIT to MAX_LIMIT, both included (500 to 700).
	/// </summary>
	public int calculateStageCompletionCash()
	{
		return Methods.getRandomNumber(STATCONSTANTS.MIN_LIMIT, STATCONSTANTS.MAX_LIMIT);
	}

	/// <summary>
	/// Example: a boss level ended with 80 of 100 health gives 2 + 2 + 4 = 8 coins; 30 health on an
	/// ordinary level gives 2.
	/// </summary>
	public int calculateStagebonus(float health)
	{
		int bonus = STATCONSTANTS.BONUS_LEVEL_COMPLETION;
		if (health >= PreferenceManager.getPlayerHealth() * GOOD_HEALTH_PART)
			bonus += STATCONSTANTS.BONUS_GOOD_HEALTH;
		if (isBossLevel)
			bonus += STATCONSTANTS.BONUS_BOSS_LEVEL;
		return bonus;
	}
}
