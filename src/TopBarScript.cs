using UnityEngine;

/// <summary>
/// The bar over the menus (named "TopBar"): cash and gems labels, the energy bar, the way into the
/// cash and gems shop, and a back button for the level map and the store opened from it.
/// </summary>
public class TopBarScript : MonoBehaviour {

	public tk2dUIItem btnBack;
	public GameObject energyBar;
	public TextMesh txtCash;
	public TextMesh txtGems;
	public float labelTweenTime = 1f;

	// What the back button closes.
	public LevelSelection levelSelection;
	public NewStoreScript store;

	// The cash and gems shop.
	public InAppScreenHandler inAppScreen;

	private bool isEnergyBarUpdate = true;
	private bool isShopOpen;

	void Awake()
	{
		// Hidden until the level map or its store shows it.
		btnBack.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		btnBack.OnClick += onBackPressed;
		updateCashAndGemsWithoutTween();
		updateEnergyBar();
	}

	void OnDisable()
	{
		btnBack.OnClick -= onBackPressed;
	}

	void Update()
	{
		if(isEnergyBarUpdate)
			updateEnergyBar();

		// Once the shop closes, the screen it was opened from is current again and a purchase
		// shows in the labels.
		if(isShopOpen && !inAppScreen.gameObject.activeSelf)
		{
			isShopOpen = false;
			Constants.Current_Scene = Constants.beforePlusScene;
			updateCashAndGems();
		}
	}

	/// <summary>
	/// Closes the store opened from the level map, else the level map opened from the menu.
	/// </summary>
	void onBackPressed()
	{
		if(store != null && store.gameObject.activeSelf)
		{
			// As with the back key: not while Play tweens the energy bar or the store tutorial runs.
			if(Constants.isEnergyBarTweening || !PreferenceManager.getStoreTutorialShown())
				return;
			store.gameObject.SetActive(false);
			Constants.Current_Scene = Constants.Android_Scene.LEVELSELECT;
			return;
		}
		if(levelSelection != null && levelSelection.gameObject.activeSelf)
		{
			levelSelection.onBack();
			Constants.Current_Scene = Constants.Android_Scene.MENU;
		}
		btnBack.gameObject.SetActive(false);
	}

	public void updateBars()
	{
		updateEnergyBar();
		updateCashAndGems();
	}

	/// <summary>
	/// Turns the energy bar's own refresh off while the store tweens it, and back on.
	/// </summary>
	public void energyBarUpdate(bool flag)
	{
		isEnergyBarUpdate = flag;
	}

	private void updateEnergyBar()
	{
		Vector3 scale = energyBar.transform.localScale;
		scale.x = EnergyHandler.GetInstance().getEnergyInPercent();
		energyBar.transform.localScale = scale;
	}

	/// <summary>
	/// The labels count up (or down) from what they show to the saved balances.
	/// </summary>
	public void updateCashAndGems()
	{
		// A coroutine needs an active object.
		if(!gameObject.activeInHierarchy)
		{
			updateCashAndGemsWithoutTween();
			return;
		}
		Methods.AnimateText(this, txtCash, getLabelValue(txtCash), PreferenceManager.getPlayerCash(), labelTweenTime);
		Methods.AnimateText(this, txtGems, getLabelValue(txtGems), PreferenceManager.getPlayerCoins(), labelTweenTime);
	}

	public void updateCashAndGemsWithoutTween()
	{
		Methods.UpdateText(txtCash, PreferenceManager.getPlayerCash().ToString());
		Methods.UpdateText(txtGems, PreferenceManager.getPlayerCoins().ToString());
	}

	private int getLabelValue(TextMesh txt)
	{
		int value;
		if(int.TryParse(txt.text, out value))
			return value;
		return 0;
	}

	public void showCashDirect()
	{
		openShop();
		inAppScreen.OnBuyCashClicked();
	}

	public void showGemsDirect()
	{
		openShop();
		inAppScreen.OnBuyCoinClicked();
	}

	private void openShop()
	{
		Constants.beforePlusScene = Constants.Current_Scene;
		isShopOpen = true;
		inAppScreen.gameObject.SetActive(true);
		// The shop reads the balances in Start only; they may have changed since.
		inAppScreen.reloadCash();
	}
}
