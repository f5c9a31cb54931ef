/*
 * Wraps the Google Mobile Ads SDK to hold one bottom banner, one medium rectangle and one
 * interstitial, each in its own field. RequestBanner and RequestRectangle destroy any earlier
 * view, build a new one, start its load and hide it at once, so ShowBanner or ShowRectangle must
 * be called later to reveal it. Interstitials are created by LoadInterstitial or ShowInterstitial.
 * The closed and failed-to-load handlers set a flag that IsReadyInterstitial reads, and the closed
 * handler runs the pending callback once.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdmobManager : Singleton<AdmobManager>
{
    private BannerView m_BannerView;
    private BannerView m_RectangleView;
    private InterstitialAd m_Interstitial;

    /// <summary>
    /// Set true by the closed and failed-to-load handlers and reset to false whenever a new
    /// interstitial is created; while true, IsReadyInterstitial reports false even if the ad object
    /// says it is loaded.
    /// </summary>
    private bool m_IsCloseInterstitial;
    private bool m_IsLoadingInterstitial;
    /// <summary>
    /// Stored by ShowInterstitial; HandleInterstitailClosed invokes it and then clears it, so it
    /// runs at most once per close.
    /// </summary>
    private Action m_CallbackClose;

    private string BANNER_ID     = "YOUR_ADMOB_BANNER_UNIT_ID";
    private string RECTANGLE_ID  = "YOUR_ADMOB_RECTANGLE_UNIT_ID";
    private string INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";


	// Use this for initialization
	public void Init ()
    {
    }

    public void ShowBanner()
    {
        // Until RequestBanner has run there is no view, so the call does nothing.
        if (m_BannerView == null)
        {
            return;
        }

        m_BannerView.Show();
    }

    public bool IsReadyInterstitial()
    {
        if (m_Interstitial == null)
        {
            return false;
        }

        // Example: an ad that was loaded, shown and closed keeps m_IsCloseInterstitial true, so
        // this returns false until LoadInterstitial or ShowInterstitial creates a fresh ad.
        if (m_Interstitial.IsLoaded() && m_IsCloseInterstitial == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when a loaded ad was shown, and callbackClose then runs later from the closed
    /// handler. Otherwise it starts loading a new ad, calls callbackClose right away so the caller
    /// can carry on without an ad, and returns false.
    /// </summary>
    public bool ShowInterstitial(Action callbackClose)
    {
        m_CallbackClose = callbackClose;

        if (m_Interstitial != null && m_Interstitial.IsLoaded() == true)
        {
            m_Interstitial.Show();
            return true;
        }

        // Any earlier interstitial is destroyed before a new one is created in its place.
        if (m_Interstitial != null)
        {
            m_Interstitial.Destroy();
        }

        m_Interstitial = new InterstitialAd(INTERSTITIAL_ID);
        AdRequest request = new AdRequest.Builder().Build();
        m_Interstitial.LoadAd(request);

        m_Interstitial.OnAdLoaded += HandleInterstitailLoaded;
        m_Interstitial.OnAdClosed += HandleInterstitailClosed;
        m_Interstitial.OnAdFailedToLoad += HandleInterstitailFailedToLoad;

        m_IsCloseInterstitial = false;

        if (callbackClose != null)
        {
            callbackClose();
        }

        return false;
    }

    /// <summary>
    /// Does nothing when the current ad is already loaded, so a ready ad is not discarded;
    /// otherwise it replaces the ad with a new request.
    /// </summary>
    public void LoadInterstitial()
    {
        if (m_Interstitial != null && m_Interstitial.IsLoaded() == true)
        {
            return;
        }

        if (m_Interstitial != null)
        {
            m_Interstitial.Destroy();
        }

        m_Interstitial = new InterstitialAd(INTERSTITIAL_ID);
        AdRequest request = new AdRequest.Builder().Build();
        m_Interstitial.LoadAd(request);


        m_Interstitial.OnAdLoaded += HandleInterstitailLoaded;
        m_Interstitial.OnAdClosed += HandleInterstitailClosed;
        m_Interstitial.OnAdFailedToLoad += HandleInterstitailFailedToLoad;

        m_IsCloseInterstitial = false;
    }

    public void HideBanner()
    {
        if (m_BannerView == null)
        {
            return;
        }

        m_BannerView.Hide();
    }

    public void ShowRectangle()
    {
        if (m_RectangleView == null)
        {
            return;
        }

        m_RectangleView.Show();
    }

    public void HideRectangle()
    {
        if (m_RectangleView == null)
        {
            return;
        }

        m_RectangleView.Hide();
    }

    public void RequestBanner()
    {
        if (m_BannerView != null)
        {
            m_BannerView.Destroy();
            m_BannerView = null;
        }

        m_BannerView = new BannerView(BANNER_ID, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        m_BannerView.LoadAd(request);

        // The new banner is hidden straight after its load starts, so it stays off screen until
        // ShowBanner is called.
        HideBanner();
    }

    public void RequestRectangle()
    {
        if (m_RectangleView != null)
        {
            m_RectangleView.Destroy();
            m_RectangleView = null;
        }

        m_RectangleView = new BannerView(RECTANGLE_ID, AdSize.MediumRectangle, AdPosition.BottomLeft);
        AdRequest request = new AdRequest.Builder().Build();
        m_RectangleView.LoadAd(request);

        // As with the banner, the rectangle stays hidden until ShowRectangle is called.
        HideRectangle();
    }

    /// 광고가 닫혔을때 호출됩니다.
    void HandleInterstitailClosed(object sender, EventArgs e)
    {
        // Marks the ad as used so IsReadyInterstitial stops reporting it as ready.
        m_IsCloseInterstitial = true;

        if (m_CallbackClose != null)
        {
            m_CallbackClose();
            m_CallbackClose = null;
        }

        Debug.Log("HandleAdClosed : " + m_IsCloseInterstitial);
    }

    void HandleInterstitailLoaded(object sender, EventArgs e)
    {
        m_IsLoadingInterstitial = false;
        Debug.Log("HandleInterstitailLoaded");
    }

    void HandleInterstitailFailedToLoad(object sender, EventArgs e)
    {
        // A failed load counts as closed, so IsReadyInterstitial stays false until the next load
        // attempt.
        m_IsCloseInterstitial = true;
        m_IsLoadingInterstitial = false;
        Debug.Log("HandleFailedToLoad");
    }
}
