/*
 * Looks up a GoogleAnalyticsV4 component among this object's children, fills in its tracking codes
 * and app identity, and starts sessions through the component's static instance.
 */
using UnityEngine;

public class GoogleAnalyticsManager : Singleton<GoogleAnalyticsManager>
{
	private GoogleAnalyticsV4 m_GoogleAnalytics;

	public void Init ()
	{
		// The child lookup runs only while the field is null. If no child component exists, the
		// field stays null and the assignments below throw.
		if (m_GoogleAnalytics == null) {
			m_GoogleAnalytics = this.gameObject.GetComponentInChildren<GoogleAnalyticsV4> ();
		}
		m_GoogleAnalytics.IOSTrackingCode = "YOUR_TRACKING_CODE";
		m_GoogleAnalytics.androidTrackingCode = "YOUR_TRACKING_CODE";
		m_GoogleAnalytics.otherTrackingCode = "YOUR_TRACKING_CODE";
		m_GoogleAnalytics.productName = "hsg";
		m_GoogleAnalytics.bundleIdentifier = "com.example.games.hsg";
		m_GoogleAnalytics.bundleVersion = "1.0.1";
	}

	public void StartSession()
	{
		GoogleAnalyticsV4.instance.StartSession ();
	}

}
