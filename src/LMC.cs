/// <summary>
/// Level manager counters: enemies of the current level still alive.
/// </summary>
public class LMC {
	public static int g_enemyUnitsRemaining;
}
