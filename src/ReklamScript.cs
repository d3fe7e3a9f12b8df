/*
 * Loads Google Mobile Ads: a bottom smart banner if IsReklamBanner is set, and, if
 * IsReklamInterstitial is set, one interstitial that is requested at start and again after every
 * close. hazirInterstitial is cleared before each request and set once the load event confirms the
 * ad is loaded, so ReklamGosterInterstitial shows only a ready ad and otherwise asks for a new
 * one.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ReklamScript : MonoBehaviour {

	public bool IsReklamBanner;
	public bool IsReklamInterstitial;

	public string BannerID = "YOUR_BANNER_AD_UNIT_ID";
	public string InterstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	private InterstitialAd interstitial;
	private bool hazirInterstitial;

	// Use this for initialization
	private void Awake()
	{
		
	}

	void Start () {
		if(IsReklamInterstitial)
		{
			interstitial = new InterstitialAd(InterstitialID);
			interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
			interstitial.OnAdClosed += Interstitial_OnAdClosed;
			ReklamYukleInterstitial();
		}

		ReklamYukleBanner();
	}

	public void ReklamGosterInterstitial()
	{
		// With interstitials off, this falls through to the load method, which then does nothing.
		if (hazirInterstitial == true)
		{
			interstitial.Show();
		}
		else
		{
			ReklamYukleInterstitial();
		}
	}


	void ReklamYukleBanner()
	{
		if(IsReklamBanner)
		{
			BannerView banner = new BannerView(BannerID, AdSize.SmartBanner, AdPosition.Bottom);
			AdRequest istek = new AdRequest.Builder().Build();
			banner.LoadAd(istek);
		}
	}

	void ReklamYukleInterstitial()
	{
		if(IsReklamInterstitial)
		{
			hazirInterstitial = false;
			AdRequest istek = new AdRequest.Builder().Build();
			interstitial.LoadAd(istek);
		}
	}

	
	

	private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
	{
		ReklamYukleInterstitial();
	}

	private void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
	{
		if(interstitial.IsLoaded())
		{
			hazirInterstitial = true;
		}
	}
}
