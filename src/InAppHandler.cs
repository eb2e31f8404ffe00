/*
 * Handles Google Play in-app billing through the Prime31 GoogleIAB plugin for one ad-removal
 * product and ten consumable packs, five of coins and five of cash. Start keeps the object alive
 * across scene loads and initializes billing once; when the plugin reports billing supported, an
 * inventory query runs and any owned purchases found are granted. Static Purchase_ methods only
 * start a purchase; purchaseSucceededEvent then consumes the pack so it can be bought again,
 * credits coins or cash through PreferenceManager, logs GA events and raises CashPurchased. Ad
 * state goes out through AdStatusRecieved and the static areAdsDisabled flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using System;

public class InAppHandler : MonoBehaviour {

	/// <summary>
	/// Each Coins or Cash ID pairs with the amount constant of the same number below, e.g.
	/// InAppID_Cash3 credits Cash3.
	/// </summary>
	public const string InAppID_AdRemoval="cdh.noads";
	public const string InAppID_Coins1="cdh0001";
	public const string InAppID_Coins2="cdh0002";
	public const string InAppID_Coins3="cdh0003";
	public const string InAppID_Coins4="cdh0004";
	public const string InAppID_Coins5="cdh0005";
	public const string InAppID_Cash1="cdh0006";
	public const string InAppID_Cash2="cdh0007";
	public const string InAppID_Cash3="cdh0008";
	public const string InAppID_Cash4="cdh0009";
	public const string InAppID_Cash5="cdh0010";
	/// <summary>
	/// Amounts credited per pack: Coins constants go to player coins and Cash constants to player
	/// cash, and the same number is passed to CashPurchased.
	/// </summary>
	const int Coins1=25;
	const int Coins2=75;
	const int Coins3=175;
	const int Coins4=395;
	const int Coins5=890;
	const int Cash1=40000;
	const int Cash2=120000;
	const int Cash3=280000;
	const int Cash4=632000;
	const int Cash5=1264000;


	/// <summary>
	/// Static, so the plugin is initialized once per process even if a new handler is created in a
	/// later scene.
	/// </summary>
	static bool initialized=false;
	/// <summary>
	/// Both actions start with an empty delegate, so they can be raised without a null check even
	/// with no subscribers.
	/// </summary>
	public static event Action<bool> AdStatusRecieved = delegate {};
	/// <summary>
	/// Only ever set to true, so after ad removal is seen no later inventory result or failed query
	/// sends AdStatusRecieved(false) this session.
	/// </summary>
	public static bool areAdsDisabled=false;
	public static event Action<int> CashPurchased = delegate {};
	public static event Action ContinuePurchased;
	public static event Action AirstrikePurchased;
	bool doneInit;
	bool shownOnce=false;
	// Use this for initialization
	public void Start () {
		// Keeping the object across scene loads keeps its billing event handlers subscribed, so
		// purchase callbacks still arrive after the scene changes.
		DontDestroyOnLoad(this);
		initialize();
	}

	/// <summary>
	/// Static so callers can start billing without an instance; repeat calls only log.
	/// </summary>
	public static void initialize(){
		if (!initialized){
			string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			GoogleIAB.init( key );
			Debug.Log("after init");
			initialized=true;
		}
		else{
			Debug.Log("InApp Already initialized.");
		}
		
	}

	void OnEnable()
	{
		// These are static plugin events, so OnDisable removes each one again to stop a disabled
		// handler from receiving billing callbacks.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent+= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void AdStatus(bool status){
		print("Ad Status = "+ status);
	}
	
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent-= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void OnDestroy()
	{
	}

	void itemDataRequestFailedEvent(){
		Debug.Log("itemDataRequestFailedEvent");
	}
	
	void purchaseUpdatesRequestFailedEvent(){
		Debug.Log("purchaseUpdatesRequestFailedEvent");
	}
	
	void onSdkAvailableEvent( bool isTestMode ){
		Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode );
	}
	
	void onGetUserIdResponseEvent( string userId ){
		Debug.Log("onGetUserIdResponseEvent: " + userId );
	}


	void billingSupportedEvent(){
		Debug.Log("billingSupportedEvent");
		// The inventory query names only the ad-removal SKU; the purchase handling below still
		// checks every pack ID.
		string[] productIdentifiers = { InAppID_AdRemoval };
		GoogleIAB.queryInventory( productIdentifiers );
	}


	void billingNotSupportedEvent( string error )
	{
		// Only billingSupportedEvent starts the inventory query, so on this path no
		// AdStatusRecieved is raised.
		Debug.Log( "billingNotSupportedEvent: " + error );

	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		// Every owned purchase in the result is handled: ad removal is recorded and announced, and
		// any coin or cash pack still owned is consumed and credited, so a pack bought but never
		// consumed is granted when this query next runs.
		for (int i=0;i<purchases.Count;i++){
			GooglePurchase p=purchases[i];
			if (p.productId.Equals(InAppID_AdRemoval)){
				// Both the stored AdsRemoved value and the static flag are set; the flag decides
				// whether the false status goes out after the loop.
				PreferenceManager.AdsRemoved=true;
				AdStatusRecieved(true);
				areAdsDisabled=true;
			}

			else if (p.productId.Equals(InAppID_Coins1)){
				// Consume is requested and the credit follows at once; the consume result arrives
				// later in consumePurchaseSucceededEvent or consumePurchaseFailedEvent, which only
				// log.
				GoogleIAB.consumeProduct( InAppID_Coins1 );
				
				PreferenceManager.incrementPlayerCoins(Coins1);
				CashPurchased(Coins1);
				
			}
			
			else if (p.productId.Equals(InAppID_Coins2)){
				
				GoogleIAB.consumeProduct( InAppID_Coins2 );
				PreferenceManager.incrementPlayerCoins(Coins2);
				CashPurchased(Coins2);
			}
			
			else if (p.productId.Equals(InAppID_Coins3)){
				GoogleIAB.consumeProduct( InAppID_Coins3 );
				PreferenceManager.incrementPlayerCoins(Coins3);
				CashPurchased(Coins3);
			}
			
			else if (p.productId.Equals(InAppID_Coins4)){
				GoogleIAB.consumeProduct( InAppID_Coins4 );
				PreferenceManager.incrementPlayerCoins(Coins4);
				CashPurchased(Coins4);
			}
			
			else if (p.productId.Equals(InAppID_Coins5)){
				GoogleIAB.consumeProduct( InAppID_Coins5 );
				PreferenceManager.incrementPlayerCoins(Coins5);
				CashPurchased(Coins5);
			}
			
			else if (p.productId.Equals(InAppID_Cash1)){
				GoogleIAB.consumeProduct( InAppID_Cash1 );
				PreferenceManager.incrementPlayerCash(Cash1);
				CashPurchased(Cash1);
				
			}
			
			else if (p.productId.Equals(InAppID_Cash2)){
				
				GoogleIAB.consumeProduct( InAppID_Cash2 );
				PreferenceManager.incrementPlayerCash(Cash2);
				CashPurchased(Cash2);
			}
			
			else if (p.productId.Equals(InAppID_Cash3)){
				GoogleIAB.consumeProduct( InAppID_Cash3 );
				PreferenceManager.incrementPlayerCash(Cash3);
				CashPurchased(Cash3);
			}
			
			else if (p.productId.Equals(InAppID_Cash4)){
				GoogleIAB.consumeProduct( InAppID_Cash4 );
				PreferenceManager.incrementPlayerCash(Cash4);
				CashPurchased(Cash4);
			}
			
			else if (p.productId.Equals(InAppID_Cash5)){
				GoogleIAB.consumeProduct( InAppID_Cash5 );
				PreferenceManager.incrementPlayerCash(Cash5);
				CashPurchased(Cash5);
			}
		}
		// With no ad-removal purchase seen, listeners get one false after the loop; e.g. an
		// inventory holding only a Coins2 pack credits 75 coins and then reports ads on.
		if (!(areAdsDisabled)){
			AdStatusRecieved(false);
		}
	}

	/// <summary>
	/// A failed query counts as no ad removal, unless an earlier result already set areAdsDisabled.
	/// </summary>
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
		if (!(areAdsDisabled)){
			AdStatusRecieved(false);
		}

	}

	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature){
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{	
		// The level number is read once and built into each GA design event name, e.g. level 3
		// with a Coins1 purchase logs Level3:Coins25:Success.
		string l=PreferenceManager.getLevelNumber()+"";
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		// Ad removal is never consumed, so it stays owned and later inventory queries find it
		// again; the banner is hidden at once as well.
		if (purchase.productId.Equals(InAppID_AdRemoval)){
			PreferenceManager.AdsRemoved=true;
			AdManager.HideAdmobBanner();
			AdStatusRecieved(true);
			areAdsDisabled=true;
			GA.API.Design.NewEvent("Level"+l+":RemoveAds:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",99);
		}
		
		else if (purchase.productId.Equals(InAppID_Coins1)){
			// Each pack follows the same order: consume, credit, log to GA, then raise
			// CashPurchased with the credited amount.
			GoogleIAB.consumeProduct( InAppID_Coins1 );
			
			PreferenceManager.incrementPlayerCoins(Coins1);
			GA.API.Design.NewEvent("Level"+l+":Coins25:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",199);
			CashPurchased(Coins1);
			
		}
		
		else if (purchase.productId.Equals(InAppID_Coins2)){
			
			GoogleIAB.consumeProduct( InAppID_Coins2 );
			PreferenceManager.incrementPlayerCoins(Coins2);
			GA.API.Design.NewEvent("Level"+l+":Coins75:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",499);
			CashPurchased(Coins2);
		}
		
		else if (purchase.productId.Equals(InAppID_Coins3)){
			GoogleIAB.consumeProduct( InAppID_Coins3 );
			PreferenceManager.incrementPlayerCoins(Coins3);
			GA.API.Design.NewEvent("Level"+l+":Coins175:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",999);
			CashPurchased(Coins3);
		}
		
		else if (purchase.productId.Equals(InAppID_Coins4)){
			GoogleIAB.consumeProduct( InAppID_Coins4 );
			PreferenceManager.incrementPlayerCoins(Coins4);
			GA.API.Design.NewEvent("Level"+l+":Coins495:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",1499);
			CashPurchased(Coins4);
		}
		
		else if (purchase.productId.Equals(InAppID_Coins5)){
			GoogleIAB.consumeProduct( InAppID_Coins5 );
			PreferenceManager.incrementPlayerCoins(Coins5);
			GA.API.Design.NewEvent("Level"+l+":Coins890:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",1999);
			CashPurchased(Coins5);
		}
		
		else if (purchase.productId.Equals(InAppID_Cash1)){
			GoogleIAB.consumeProduct( InAppID_Cash1 );
			PreferenceManager.incrementPlayerCash(Cash1);
			GA.API.Design.NewEvent("Level"+l+":Cash40000:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",499);
			CashPurchased(Cash1);
			
		}
		
		else if (purchase.productId.Equals(InAppID_Cash2)){
			GoogleIAB.consumeProduct( InAppID_Cash2 );
			PreferenceManager.incrementPlayerCash(Cash2);
			GA.API.Design.NewEvent("Level"+l+":Cash120000:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",499);
			CashPurchased(Cash2);
		}
		
		else if (purchase.productId.Equals(InAppID_Cash3)){
			GoogleIAB.consumeProduct( InAppID_Cash3 );
			PreferenceManager.incrementPlayerCash(Cash3);
			GA.API.Design.NewEvent("Level"+l+":Cash280000:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",999);
			CashPurchased(Cash3);
		}
		
		else if (purchase.productId.Equals(InAppID_Cash4)){
			GoogleIAB.consumeProduct( InAppID_Cash4 );
			PreferenceManager.incrementPlayerCash(Cash4);
			GA.API.Design.NewEvent("Level"+l+":Cash632000:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",1499);
			CashPurchased(Cash4);
		}
		
		else if (purchase.productId.Equals(InAppID_Cash5)){
			GoogleIAB.consumeProduct( InAppID_Cash5 );
			PreferenceManager.incrementPlayerCash(Cash5);
			GA.API.Design.NewEvent("Level"+l+":Cash1264000:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",1999);
			CashPurchased(Cash5);
		}
		
	}

	/// <summary>
	/// A failed purchase only logs; nothing is credited and no event is raised.
	/// </summary>
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}


	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}



	/// <summary>
	/// Each Purchase_ method only starts the store flow; crediting happens later in
	/// purchaseSucceededEvent when the plugin reports success.
	/// </summary>
	public static void Purchase_AdRemoval(){
		Debug.Log ("Purchasing ad removal");
		GoogleIAB.purchaseProduct(InAppID_AdRemoval);
	}

	public static void Purchase_Cash1(){
		
		GoogleIAB.purchaseProduct(InAppID_Cash1);
	}
	
	public static void Purchase_Cash2(){
		GoogleIAB.purchaseProduct(InAppID_Cash2);
		
	}
	public static void Purchase_Cash3(){
		GoogleIAB.purchaseProduct(InAppID_Cash3);
		
	}
	public static void Purchase_Cash4(){
		GoogleIAB.purchaseProduct(InAppID_Cash4);
		
	}
	public static void Purchase_Cash5(){
		GoogleIAB.purchaseProduct(InAppID_Cash5);
		
	}
	
	public static void Purchase_Coins1(){
		GoogleIAB.purchaseProduct(InAppID_Coins1);
		
	}
	public static void Purchase_Coins2(){
		GoogleIAB.purchaseProduct(InAppID_Coins2);
		
	}
	public static void Purchase_Coins3(){
		GoogleIAB.purchaseProduct(InAppID_Coins3);
		
	}
	public static void Purchase_Coins4(){
		GoogleIAB.purchaseProduct(InAppID_Coins4);
		
	}
	public static void Purchase_Coins5(){
		GoogleIAB.purchaseProduct(InAppID_Coins5);
		
	}
	public static void RestorePurchases(){
	}

	void purchaseSuccessfulEvent_iOS(string productID){
		Debug.Log("*****purchaseSuccessfulEvent: "+ productID );
		if (productID.Equals(InAppID_AdRemoval)){
			AdStatusRecieved(true);
			areAdsDisabled=true;
			
		}
		else if (productID.Equals(InAppID_Coins1)){
			CashPurchased(Coins1);
			
		}
		
		else if (productID.Equals(InAppID_Coins2)){
			CashPurchased(Coins2);
		}
		else if (productID.Equals(InAppID_Coins3)){
			CashPurchased(Coins3);
		}
		
		else if (productID.Equals(InAppID_Coins4)){
			CashPurchased(Coins4);
		}
		
		else if (productID.Equals(InAppID_Coins5)){
			CashPurchased(Coins5);
		}
		
		else if (productID.Equals(InAppID_Cash1)){
			CashPurchased(Cash1);
		}
		
		else if (productID.Equals(InAppID_Cash2)){
			CashPurchased(Cash2);
		}
		
		else if (productID.Equals(InAppID_Cash3)){
			CashPurchased(Cash3);
		}
		
		else if (productID.Equals(InAppID_Cash4)){
			CashPurchased(Cash4);
		}
		
		else if (productID.Equals(InAppID_Cash5)){
			CashPurchased(Cash5);
		}
	}

	/// <summary>
	/// Consuming the ad-removal product ends its ownership, so later inventory queries no longer
	/// report it; areAdsDisabled and AdsRemoved are not reset here.
	/// </summary>
	public static void consumeTestAd(){
		Debug.Log ("Consumed In App");
		GoogleIAB.consumeProduct(InAppID_AdRemoval);
	}
	void purchaseFailureEvent_iOS(string productID){
		Debug.Log ("IOS: ******Store purchase fail");
	}

	
}
