/*
 * On Awake, this object shows launch content, survives scene loads, requests an AdMob banner and
 * an interstitial, and loads the Menus scene a tenth of a second later. After that it drives
 * app-wide behaviour. It shows the banner once it has loaded, reacts when the app comes back from
 * the background, and routes the Escape or Space key according to the current scene recorded in
 * Constants.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;

public class GameState : MonoBehaviour
{
	
	private const float INIT_TIME = 25f;
	bool doneInit;
	bool shownOnce;
	GameObject Pause;
	HudScript hud;
	bool admobInterstitialShown;
	void Awake()
	{
		print ("Awake");
		AdManager.ShowPHContent("game_launch");
		
		// The object is kept alive across scenes so that its Update keeps handling the back key
		// after Menus replaces the current scene.
		DontDestroyOnLoad(this.gameObject);

		Invoke("loadGameplayScene",0.1f);

		AdManager.RequestAdmobBanner ();
		AdManager.RequestAdMobInterstitial();
	}
	IEnumerator LoginPlayServices()
	{
		yield return new WaitForSeconds(3f);
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) => {

				if (success)
				{

					Debug.Log("Log In successfull with google play games");
					PreferenceManager.HasLogIn = true;
					Social.LoadAchievements(OnLoadAC);
					
				}
				else
				{
					Debug.Log("Failed to sign in with Google Play Games.");
					
				}
			});
			
		}
	}

	public void OnLoadAC(IAchievement[] achievements)
	{
		Debug.Log ("GPGUI: Loaded Achievements: " + achievements.Length);
	}

	void OnEnable()
	{
		// Awake runs before OnEnable, so the banner request made in Awake has already been issued
		// when this handler subscribes.
		AdManager.bannerView.AdLoaded += HandleAdLoaded;
	}

	void OnDisable()
	{
		AdManager.bannerView.AdLoaded -= HandleAdLoaded;
	}

	void HandleAdLoaded (object sender, System.EventArgs args)
	{
		print("HandleAdLoaded event received.");
		AdManager.ShowAdmobBanner();
	}
	
	private void loadGameplayScene()
	{
		Application.LoadLevel("Menus");
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Pause events in the first 25 seconds of real time are ignored. After that, the first
		// event only marks initialisation as done. From then on each resume (pauseStatus false)
		// toggles shownOnce, so resumes alternate: the first shows the resume content and, during
		// gameplay, opens the pause panel; the next one only clears the flag; the third shows it
		// again.
		if(Time.realtimeSinceStartup<INIT_TIME)
		{
			return;								
		}
		if(!doneInit)
		{ 
			doneInit = true; 
		}				
		else if (!pauseStatus)
		{
			if(!shownOnce)
			{
				shownOnce = true;
				AdManager.ShowPHContent("game_resume");
				if(Constants.Current_Scene ==Constants.Android_Scene.GAMEPLAY)
				{
					hud= Constants.getHud();
					Pause = hud.pausePanel;
					if(Pause!=null)
					{
						hud.onBackPause();
						Pause.SetActive(true);

						print("PauseName" + Pause.name);
					}
					else
					{
						print("No Pause");
					}
			
				}
								
			}
			else
			{
				shownOnce = false;
			}
			
			
		}
		
	}
	
	void Update()
	{
				if (Input.GetKeyUp(KeyCode.Escape)||Input.GetKeyUp(KeyCode.Space))
		{
			if(Constants.isPlayerMoving)
			{
				return;
			}
			if(Constants.Current_Scene ==Constants.Android_Scene.LOADING)
			{
				return;
			}
			switch (Constants.Current_Scene) {
			case Constants.Android_Scene.SPLASH:
				break;
			case Constants.Android_Scene.MENU:

				// The first back press on the menu shows the interstitial, and any later press
				// quits the app.
				if(!admobInterstitialShown)
				{
					admobInterstitialShown = true;
					AdManager.ShowAdmobInterstitial();
				}else
				{
						Application.Quit();
				}
				break;
			case Constants.Android_Scene.STORE:
				// Back closes the store only after its tutorial is recorded as shown; before that
				// the key does nothing here.
				if(PreferenceManager.getStoreTutorialShown())
				{
				if(Constants.StoreFromMenu)
				{
					// The level map's store returns to the map, the menu's own store to the menu.
					Constants.Current_Scene = GameObject.FindObjectOfType(typeof(LevelSelection)) != null ? Constants.Android_Scene.LEVELSELECT : Constants.Android_Scene.MENU;
					Constants.getStore().gameObject.SetActive(false);
				}
				else
				{
					Constants.getHud().onStoreClosed();
					Constants.getStore().gameObject.SetActive(false);
	
				}
				}
				break;
			case Constants.Android_Scene.LOADING:
				break;
			case Constants.Android_Scene.GAMEPLAY:
				if(!Methods.isPaused())
				{
					Methods.pauseGame();
					Constants.getHud().onBackPause();
				}
				break;
			case Constants.Android_Scene.LEVELFAILCOMPLETE:
				Constants.isGotHit = false;
				Constants.reset();
				Methods.resumeGame ();
				Constants.Current_Scene = Constants.Android_Scene.MENU;
				Application.LoadLevel("Menus");
				break;
			default:
				
				Application.LoadLevel("Menus");
				Constants.Current_Scene = Constants.Android_Scene.MENU;
				Methods.resumeGame ();
				break;
			}
			
			
			
		}
			}
}
