// The game's four scenes, built in code the way the scene files hold them: Splash, Menus, LoadingScene
// and New_Swamp. Each builder runs when its scene loads.
using UnityEngine;

public static partial class Scenes
{
	public static void register()
	{
		Engine.RegisterScene("Splash", splash);
		Engine.RegisterScene("Menus", menus);
		Engine.RegisterScene("LoadingScene", loading);
		Engine.RegisterScene("New_Swamp", swamp);
	}
}
