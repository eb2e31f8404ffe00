/*
 * Runs a step-by-step store tutorial until PreferenceManager records it as shown. While it runs,
 * every store button's collider is off, and each step enables only the button it needs. The steps
 * are: welcome, upgrade-gun prompt, pulsing gun button and arrow, gun success, shield prompt,
 * pulsing shield button and arrow, shield success, and completion. The two upgrade steps advance
 * on NewStoreScript's static events and the others through continue handlers. The last step
 * restores every collider and saves the shown flag.
 */
using UnityEngine;
public class StoreTutorial : MonoBehaviour {
	public GameObject bg,welcomeDialog,upgradeGunDialog,upgradeGunDetailsDialog,upgradeGunArrow,upgradeGunSuccessDialog;
	public GameObject upgradeShieldDetailDialog,upgradeShieldArrow,upgradeShieldSuccessDialog,tutorialCompleteDialog;
	public tk2dUIItem btnBack,btnGunLeft,btnGunRight,btnHealthUpgrade,btnShieldUpgrade,btnUpgradeGun,btnBuyGun,btnSelectGun,btnPlay;
	void Awake()
	{
	}
	void OnEnable()
	{
		// Once the tutorial is recorded as shown the object switches itself off and subscribes to
		// nothing.
		if(PreferenceManager.getStoreTutorialShown())
		{
			this.gameObject.SetActive(false);
			return;
		}
		else
		{
			disableColliders();
			bg.SetActive(true);
			welcomeDialog.SetActive(true);
		}

		// Handlers are subscribed only for a run that is actually showing. OnDisable removes both,
		// and removing handlers that were never added does nothing.
		NewStoreScript.OnGunUpgraded += OnGunUpgraded;
		NewStoreScript.OnShieldUpgraded += OnShieldUpgraded;
	}

	void OnDisable()
	{
		NewStoreScript.OnGunUpgraded -= OnGunUpgraded;
		NewStoreScript.OnShieldUpgraded -= OnShieldUpgraded;
	}

	private void OnWelcomeContinuePressed()
	{
		welcomeDialog.SetActive(false);
		// Only the gun upgrade button becomes tappable, so back and the other store controls stay
		// blocked.
		enableCollider(btnUpgradeGun.gameObject,true);
		upgradeGunDialog.SetActive(true);
	}

	private void OnUpgradeGunContinuePressed()
	{
		upgradeGunDialog.SetActive(false);
		bg.SetActive(false);
		upgradeGunDetailsDialog.SetActive(true);

		// Both tweens ping-pong without end: the button pulses to 1.2x while the arrow slides 30
		// units left and back, each over half a second.
		LeanTween.scale(btnUpgradeGun.gameObject,new Vector3(1.2f,1.2f,1.2f),0.5f).setLoopPingPong();
		LeanTween.moveX(upgradeGunArrow,upgradeGunArrow.transform.position.x-30,0.5f).setLoopPingPong();
	}


	private void OnGunUpgraded()
	{
		// Stopping the loop can leave the button mid-pulse, so its scale is reset to 1.
		LeanTween.cancel(btnUpgradeGun.gameObject);
		btnUpgradeGun.transform.localScale = Vector3.one;

		upgradeGunDetailsDialog.SetActive(false);
		// The gun button is switched off again so it stays untappable for the remaining steps.
		enableCollider(btnUpgradeGun.gameObject,false);
		bg.SetActive(true);
		upgradeGunSuccessDialog.SetActive(true);

	}

	private void OnGunUpgradeSuccessContinue()
	{
		upgradeGunSuccessDialog.SetActive(false);
		bg.SetActive(true);
		enableCollider(btnShieldUpgrade.gameObject,true);
		upgradeShieldDetailDialog.SetActive(true);
	}

	private void OnUpgradeShieldContinuePressed()
	{
		upgradeShieldDetailDialog.SetActive(false);
		bg.SetActive(false);

		LeanTween.scale(btnShieldUpgrade.gameObject,new Vector3(1.2f,1.2f,1.2f),0.5f).setLoopPingPong();
		LeanTween.moveX(upgradeShieldArrow,upgradeShieldArrow.transform.position.x-30,0.5f).setLoopPingPong();
		upgradeShieldArrow.SetActive(true);
	}

	private void OnShieldUpgraded()
	{
		LeanTween.cancel(btnShieldUpgrade.gameObject);
		btnShieldUpgrade.transform.localScale = Vector3.one;

		upgradeShieldDetailDialog.SetActive(false);
		enableCollider(btnShieldUpgrade.gameObject,false);
		upgradeShieldSuccessDialog.SetActive(true);
		bg.SetActive(true);
		upgradeShieldArrow.SetActive(false);
	}

	private void OnShieldUpgradeSuccessContinue()
	{
		upgradeShieldSuccessDialog.SetActive(false);
		tutorialCompleteDialog.SetActive(true);
	}

	private void OnCompleteTutorialContinue()
	{
		tutorialCompleteDialog.SetActive(false);
		bg.SetActive(false);
		enableColliders();
		// The flag is saved last, so quitting partway replays the tutorial from the start the next
		// time the store opens.
		PreferenceManager.setStoreTutorialShown();
	}

	private void disableColliders()
	{
		enableCollider(btnBack.gameObject,false);
		enableCollider(btnGunLeft.gameObject,false);
		enableCollider(btnGunRight.gameObject,false);
		enableCollider(btnHealthUpgrade.gameObject,false);
		enableCollider(btnShieldUpgrade.gameObject,false);
		enableCollider(btnUpgradeGun.gameObject,false);
		enableCollider(btnBuyGun.gameObject,false);
		enableCollider(btnSelectGun.gameObject,false);
		enableCollider(btnPlay.gameObject,false);
	}

	public void enableColliders()
	{
		enableCollider(btnBack.gameObject,true);
		enableCollider(btnGunLeft.gameObject,true);
		enableCollider(btnGunRight.gameObject,true);
		enableCollider(btnHealthUpgrade.gameObject,true);
		enableCollider(btnShieldUpgrade.gameObject,true);
		enableCollider(btnUpgradeGun.gameObject,true);
		enableCollider(btnBuyGun.gameObject,true);
		enableCollider(btnSelectGun.gameObject,true);
		enableCollider(btnPlay.gameObject,true);
	}
	
	void enableCollider(GameObject btn,bool flag)
	{
		btn.collider.enabled = flag;
	}
}
