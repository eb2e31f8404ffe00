using UnityEngine;

/// <summary>
/// Level map: the current level is clickable and marked with Dot; all other levels are disabled.
/// </summary>
public class LevelSelection : MonoBehaviour {
	
	public GameObject[] levels;
	
	public float tweenTime;
	
	private int currentLevel;	
	
	public LevelCompleteFailScript LevelScript;
	public GameObject Dot ;

	public TopBarScript topBar;
	public NewStoreScript store;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
		AdManager.RequestAdMobInterstitial();
		if(Constants.LevelSwitchFromMenu)
		{
			LeanTween.moveLocalY(gameObject, -270.0f, tweenTime).setEase(LeanTweenType.easeOutBack);
		}
		else
		{
			LeanTween.moveLocalY(gameObject, -270.0f, tweenTime).setEase(LeanTweenType.easeOutBack);
		}
		currentLevel = PreferenceManager.getLevelNumber();
		// The map holds 15 levels and higher numbers wrap: 16 becomes 1, 30 becomes 0 and then 15,
		// 31 becomes 1.
		currentLevel = currentLevel > 15 ? currentLevel%15 : currentLevel;
		if(currentLevel == 0)
		{ 
			currentLevel = 15;
		}
		Debug.Log("Testing value:"+currentLevel);
		// levels needs at least 15 entries. Earlier levels get sprite 9 with no collider, the
		// current one gets sprite 9, its collider and the Dot, later ones lose their collider.
		for(int i = 0; i< 15;++i)
		{
			if(i<(currentLevel%16)-1)
			{
				levels[i].collider.enabled = false;
				levels[i].GetComponent<tk2dSprite>().SetSprite(9);
			} 
			else if(i == (currentLevel%16)-1)
			{
				levels[i].collider.enabled = true;
				levels[i].GetComponent<tk2dSprite>().SetSprite(9);
				Dot.transform.parent = levels[i].transform;
				Dot.transform.localRotation = Quaternion.identity;
				Dot.transform.localPosition = Vector3.zero;
				Dot.transform.localScale = Vector3.one;
				Dot.SetActive(true);
			} 
			else if(i > (currentLevel%16)-1)
			{
				levels[i].collider.enabled = false;
			}
		}
		
	}
	
	public void onBack()
	{
		gameObject.SetActive(false);
		if(Constants.LevelSwitchFromMenu)
		{
			LeanTween.moveLocalY(gameObject, 538.4f, tweenTime).setEase(LeanTweenType.easeOutBack);
		}
		else
		{
			LeanTween.moveLocalY(gameObject, 270.4f, tweenTime).setEase(LeanTweenType.easeOutBack);
		}
	}



	/// <summary>
	/// Opens the store from the map and shows the back button.
	/// </summary>
	public void onLevelButton()
	{
		topBar.btnBack.gameObject.SetActive(true);
		// The back key closes the map's store as it does the menu's; only the HUD's store reopens the level.
		Constants.StoreFromMenu = true;
		// The fail screen pauses time; the store's Play waits for a tween on game time.
		Methods.resumeGame();
		store.gameObject.SetActive(true);
	}

}
