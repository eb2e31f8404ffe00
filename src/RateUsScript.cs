using UnityEngine;

/// <summary>
/// The rate-us dialog that the win/fail screen shows every third time: rate opens the store page
/// and is remembered, so the dialog never shows again; later just closes it.
/// </summary>
public class RateUsScript : MonoBehaviour {

	public string rateUrl = "market://details?id=YOUR_PACKAGE_NAME";

	public void OnRatePressed()
	{
		PreferenceManager.HasRatedUs = true;
		Application.OpenURL(rateUrl);
		gameObject.SetActive(false);
	}

	public void OnLaterPressed()
	{
		gameObject.SetActive(false);
	}
}
