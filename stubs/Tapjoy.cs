// Stands in for the Tapjoy Unity plug-in (TapjoyUnity): a connection that succeeds at once,
// placements whose content is ready as soon as it is requested, and event tracking that logs.
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;

		public static bool IsConnected { get; private set; }

		public static void SetDebugEnabled(bool enable)
		{
			Debug.Log("Tapjoy: debug " + enable);
		}

		/// <summary>
		/// The key is ignored and the connection succeeds before Connect returns; OnConnectFailure
		/// is never raised, whereas the real SDK connects asynchronously and can fail.
		/// </summary>
		public static void Connect(string sdkKey)
		{
			IsConnected = true;
			Debug.Log("Tapjoy: connected");
			if (OnConnectSuccess != null)
			{
				OnConnectSuccess();
			}
		}

		public static void SetGcmSender(string senderId)
		{
			Debug.Log("Tapjoy: GCM sender " + senderId);
		}

		public static void TrackEvent(string category, string name, long value)
		{
			Debug.Log("Tapjoy: event " + category + "/" + name + " value=" + value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Debug.Log("Tapjoy: event " + category + "/" + name + " " + parameter1 + "," + parameter2 + " value=" + value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
		                              string value1name, long value1, string value2name, long value2, string value3name, long value3)
		{
			Debug.Log("Tapjoy: event " + category + "/" + name + " " + parameter1 + "," + parameter2
				+ " " + value1name + "=" + value1 + " " + value2name + "=" + value2 + " " + value3name + "=" + value3);
		}

		public static void SetUserLevel(int userLevel)
		{
			Debug.Log("Tapjoy: user level " + userLevel);
		}
	}

	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;

		private string m_Name;
		private bool m_IsContentAvailable;

		private TJPlacement(string name)
		{
			m_Name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public string GetName()
		{
			return m_Name;
		}

		/// <summary>
		/// Every request succeeds at once, raising OnRequestSuccess then OnContentReady inside the
		/// call; OnRequestFailure is never raised, unlike the real SDK, which answers later.
		/// </summary>
		public void RequestContent()
		{
			Debug.Log("Tapjoy: request " + m_Name);
			m_IsContentAvailable = true;
			if (OnRequestSuccess != null)
			{
				OnRequestSuccess(this);
			}
			if (OnContentReady != null)
			{
				OnContentReady(this);
			}
		}

		public bool IsContentAvailable()
		{
			return m_IsContentAvailable;
		}

		// The content is shown and dismissed at once; shown content is used up.
		public void ShowContent()
		{
			Debug.Log("Tapjoy: show " + m_Name);
			m_IsContentAvailable = false;
			if (OnContentShow != null)
			{
				OnContentShow(this);
			}
			if (OnContentDismiss != null)
			{
				OnContentDismiss(this);
			}
		}
	}
}
