/// <summary>
/// In app screen handler.
/// This class handles the InAppScreen Menu Options.
/// </summary>
using UnityEngine;

public class InAppScreenHandler : MonoBehaviour {

	public TextMesh coinCurrency;
	public TextMesh cashCurrency;
	
	public GameObject cashGemPanel;
	public GameObject cashGemSubPanel;
	
	public GameObject CoinsPanel;
	public GameObject CashPanel;	
	
	// Use this for initialization
	void Start () {
		// Start runs once, after the first OnEnable, so the purchase events are already subscribed
		// when the purchase handler is initialised. The balance labels are then filled from the
		// saved values.
		InAppHandler.initialize();
		reloadCash();
	}
			
	/// <summary>
	/// Each subscription here is paired with a removal in OnDisable, so a hidden panel gets no
	/// purchase or ad events and enabling it again adds no second handler.
	/// </summary>
	void OnEnable(){
		Constants.Current_Scene = Constants.Android_Scene.STORE_CASHGEM_PANEL;
		InAppHandler.AdStatusRecieved += AdStatus;
		InAppHandler.CashPurchased += updateCash;
		
		// The buy buttons are optional; without them the panels can only be switched by calling
		// the public click methods.
		if(btnBuyCash != null)
			btnBuyCash.OnClick += OnBuyCashClicked;
		if(btnBuyCoin != null)
			btnBuyCoin.OnClick += OnBuyCoinClicked;		
	}
	
	void OnDisable(){
		Constants.Current_Scene = Constants.Android_Scene.MENU;
		InAppHandler.AdStatusRecieved -= AdStatus;
		InAppHandler.CashPurchased -= updateCash;
		
		if(btnBuyCash != null)
			btnBuyCash.OnClick -= OnBuyCashClicked;
		if(btnBuyCoin != null)
			btnBuyCoin.OnClick -= OnBuyCoinClicked;		
	}
	
	/// <summary>
	/// The amount is only logged. Both labels are reread from PreferenceManager, so they show
	/// whatever is saved when the event fires.
	/// </summary>
	void updateCash(int c){
		print("Coins bought" + c);	
		
		reloadCash();
	}
	
	public void reloadCash(){
		// Both labels must be assigned, or neither is updated.
		if(coinCurrency != null && cashCurrency != null){
			coinCurrency.text = string.Empty + PreferenceManager.getPlayerCoins();
			cashCurrency.text = string.Empty + PreferenceManager.getPlayerCash();
		}
	}
	
	/// <summary>
	/// Only a true status acts: the removal flag is saved and the banner hidden at once. A false
	/// status is only logged.
	/// </summary>
	void AdStatus(bool status){
		print("Ad Status = " + status);
		if(status){
			PreferenceManager.AdsRemoved = true;
			AdManager.HideAdmobBanner ();
		}
	}
	
	/// <summary>
	/// Each offer starts one purchase and logs a design event keyed by the current level, so Offer1
	/// at level 4 logs "Level4:Store:Coins25".
	/// </summary>
	void Offer1Selected(){
		InAppHandler.Purchase_Coins1();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Coins25");
	}
	
	void Offer2Selected(){
		InAppHandler.Purchase_Coins2();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Coins75");
	}
	
	void Offer3Selected(){
		InAppHandler.Purchase_Coins3();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Coins150");
	}
	
	void Offer4Selected(){
		InAppHandler.Purchase_Coins4();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Coins275");
	}
	
	void Offer5Selected(){
		InAppHandler.Purchase_Coins5();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Coins275");
	}
	
	void Offer6Selected(){
		InAppHandler.Purchase_Cash1();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Cash50000");
	}
	
	void Offer7Selected(){
		
		InAppHandler.Purchase_Cash2();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Cash50000");
	}
	
	void Offer8Selected(){
		InAppHandler.Purchase_Cash3();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Cash150000");
	}
	
	void Offer9Selected(){
		InAppHandler.Purchase_Cash4();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Cash350000");
	}
	
	void Offer10Selected(){
		InAppHandler.Purchase_Cash5();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:Cash350000");
	}
	
	void removeAdsSelected(){
		InAppHandler.Purchase_AdRemoval();
		GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() +":Store:RemoveAds");
	}
								
	public tk2dUIItem btnBuyCash;
	public tk2dUIItem btnBuyCoin;
		
	/// <summary>
	/// Swaps the top panel for the sub panel and shows the cash list. OnBuyCoinClicked does the
	/// same with the coin list, so all four panel references must be assigned.
	/// </summary>
	public void OnBuyCashClicked(){
		Constants.Current_Scene = Constants.Android_Scene.STORE_CASHGEM_BUY;
		cashGemSubPanel.SetActive(true);
		cashGemPanel.SetActive(false);
		
		CoinsPanel.SetActive(false);
		CashPanel.SetActive(true);
	}
	
	public void OnBuyCoinClicked(){
		Constants.Current_Scene = Constants.Android_Scene.STORE_CASHGEM_BUY;
		
		cashGemSubPanel.SetActive(true);
		cashGemPanel.SetActive(false);
				
		CoinsPanel.SetActive(true);
		CashPanel.SetActive(false);
	}

	/// <summary>
	/// Deactivating triggers OnDisable, which sets the scene state back to MENU and drops the event
	/// handlers.
	/// </summary>
	public void OnClosePressed(){		
		gameObject.SetActive(false);
	}
}
