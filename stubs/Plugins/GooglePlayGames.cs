// Stand-in for the Google Play Games plug-in: GameState imports its namespace, and the game's calls go
// through UnityEngine.Social, the sign-in stand-in (Social.cs), so the namespace holds only the type
// that names the platform.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
	}
}
