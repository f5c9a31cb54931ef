// Stands in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): banners and interstitials
// that "load" at once and only log what they would show; there is no ad network.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);

		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		private string m_AdUnitId;
		private AdSize m_AdSize;
		private AdPosition m_Position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_AdUnitId = adUnitId;
			m_AdSize = adSize;
			m_Position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("Admob: banner " + m_AdUnitId + " loaded (" + m_AdSize.Width + "x" + m_AdSize.Height + ", " + m_Position + ")");
		}

		public void Show()
		{
			Debug.Log("Admob: banner " + m_AdUnitId + " shown");
		}

		public void Hide()
		{
			Debug.Log("Admob: banner " + m_AdUnitId + " hidden");
		}

		public void Destroy()
		{
			Debug.Log("Admob: banner " + m_AdUnitId + " destroyed");
		}
	}

	public class InterstitialAd
	{
		private string m_AdUnitId;
		private bool m_IsLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			m_AdUnitId = adUnitId;
		}

		/// <summary>
		/// Always succeeds and raises OnAdLoaded before returning; the request is ignored and
		/// OnAdFailedToLoad is never raised, whereas the real plug-in loads over the network and
		/// reports later.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			m_IsLoaded = true;
			Debug.Log("Admob: interstitial " + m_AdUnitId + " loaded");
			if (OnAdLoaded != null)
			{
				OnAdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return m_IsLoaded;
		}

		// The ad is shown and dismissed at once; a shown ad is used up.
		public void Show()
		{
			Debug.Log("Admob: interstitial " + m_AdUnitId + " shown");
			m_IsLoaded = false;
			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			m_IsLoaded = false;
			Debug.Log("Admob: interstitial " + m_AdUnitId + " destroyed");
		}
	}
}
