// Stands in for the Google Analytics V4 Unity plug-in: keeps the tracker settings the game writes
// and logs the session start; nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string otherTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;

	void Awake()
	{
		instance = this;
	}

	public void StartSession()
	{
		Debug.Log("GoogleAnalytics: session started for " + productName + " " + bundleVersion + " (" + otherTrackingCode + ")");
	}
}
