/*
 * Main menu controller. On start it clears the end-screen flag, marks the scene as MENU, asks
 * AdManager for menu content and silently signs in again if the player signed in before. Its
 * buttons open the level map with a banner, the store, the leaderboard and the achievements. The
 * automatic and the manual sign-in both, on success, save HasLogIn, load achievements and hide the
 * sign-in button.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour {
	
	public GameObject StorePrefab;
	
	public GameObject SigIn_Btn;

	public GameObject LevelSelectScreen;

	public TopBarScript Bar;

	// Use this for initialization
	void Start () 
	{
		Constants.fromLevelComplete = false;
		Constants.Current_Scene = Constants.Android_Scene.MENU;

		AdManager.ShowPHContent("main_menu");

		if(PreferenceManager.HasLogIn)
		{
			Social.localUser.Authenticate(OnAuthCB);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void OnPlayButtonPressed()
	{
		// show AD
		AdManager.ShowAdmobBanner();

		// True marks a level map opened from the menu, while the end screen sets it false.
		Constants.LevelSwitchFromMenu = true;
		Bar.btnBack.gameObject.SetActive(true);
		LevelSelectScreen.gameObject.SetActive(true);
	}

	public void OnStoreButtonPressed()
	{
		// Tells the store it was opened from the menu rather than from gameplay.
		Constants.StoreFromMenu = true;
		Constants.Current_Scene = Constants.Android_Scene.STORE;
		StorePrefab.SetActive(true);
	}


/**************************** Google play services **************************************************
	 * ****************************************************************************************************
	 */

	public void OnLoginPressed()
	{
		// A failed sign-in is only logged, and the button stays visible for another try.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				Debug.Log ("Log In successfull with google play games");
				PreferenceManager.HasLogIn = true;
				Social.LoadAchievements(OnLoadAC);
				SigIn_Btn.SetActive(false);
			} else {
				Debug.Log ("Failed to sign in with Google Play Games.");
			}
		});

	}
	public void OnLeaderBoardPressed()
	{
		PlayServicesManager.ShowLeaderboard();
	}

	public void OnAchievementsPressed()
	{
		PlayServicesManager.ShowAchievement();
	}	

	private void OnAuthCB(bool result)
	{
		Debug.Log("GPGUI: Got Login Response: " + result);
		if(result == true)
		{
			PreferenceManager.HasLogIn = true;
			Social.LoadAchievements(OnLoadAC);
			SigIn_Btn.SetActive(false);
		}
	}

	/// <summary>
	/// Only the number of loaded achievements is logged.
	/// </summary>
	public void OnLoadAC(IAchievement[] achievements)
	{
		Debug.Log("GPGUI: Loaded Achievements: " + achievements.Length);
	}

	void OnEnable()
	{
		Constants.Current_Scene = Constants.Android_Scene.MENU;
	}
}
