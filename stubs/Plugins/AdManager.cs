// Stand-in for the game's ad plug-ins behind AdManager (AdMob banner and interstitials, PlayHaven
// content, Chartboost, MoPub): each call prints what would be shown. RequestAdmobBanner makes
// bannerView, whose AdLoaded event is raised on the next frame, as a banner that has loaded.
// Engine.OnReset drops the banner.
using System;
using UnityEngine;

public static class AdManager
{
	public static BannerView bannerView;
	static BannerView loading;

	static AdManager()
	{
		Engine.OnFrame += update;
		Engine.OnReset += () => { bannerView = null; loading = null; };
	}

	public static void RequestAdmobBanner()
	{
		Debug.Log("AdManager: request AdMob banner");
		if (bannerView == null)
			bannerView = new BannerView();
		loading = bannerView;
	}

	public static void ShowAdmobBanner()
	{
		Debug.Log("AdManager: show AdMob banner");
	}

	public static void HideAdmobBanner()
	{
		Debug.Log("AdManager: hide AdMob banner");
	}

	public static void RequestAdMobInterstitial()
	{
		Debug.Log("AdManager: request AdMob interstitial");
	}

	public static void ShowAdmobInterstitial()
	{
		Debug.Log("AdManager: show AdMob interstitial");
	}

	public static void ShowPHContent(string placement)
	{
		Debug.Log("AdManager: show PlayHaven content " + placement);
	}

	public static void showChartBoost()
	{
		Debug.Log("AdManager: show Chartboost interstitial");
	}

	public static void LoadMopubInterstitial()
	{
		Debug.Log("AdManager: load MoPub interstitial");
	}

	static void update()
	{
		if (loading == null)
			return;
		BannerView banner = loading;
		loading = null;
		Debug.Log("AdManager: AdMob banner loaded");
		banner.raiseAdLoaded();
	}
}

/// <summary>The AdMob banner; AdLoaded is raised when it has loaded.</summary>
public class BannerView
{
	public event EventHandler AdLoaded;

	internal void raiseAdLoaded()
	{
		try
		{
			if (AdLoaded != null)
				AdLoaded(this, EventArgs.Empty);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
}
