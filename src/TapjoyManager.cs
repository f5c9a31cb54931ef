/*
 * Wraps the Tapjoy SDK. Init connects with the SDK key and registers the push sender ID, and
 * OnEnable and OnDisable add and remove the connection and placement event handlers. Two
 * placements are kept: the notice placement is shown when content is available and otherwise
 * requested anew, and the interstitial placement is requested by LoadInterstitialPlacement and
 * shown by ShowInterstitialPlacement. A callback given to ShowInterstitialPlacement is stored and
 * run by the dismiss handler. Event tracking and user level calls are dropped while the SDK is not
 * connected.
 */
using System;
using UnityEngine;
using TapjoyUnity;

public class TapjoyManager : Singleton<TapjoyManager>
{
    private TJPlacement m_NoticePlacement;
    private TJPlacement m_InterstitialPlacement;

    /// <summary>
    /// Set only by ShowInterstitialPlacement and reset to null by both load methods;
    /// HandlePlacementContentDismiss runs it for whichever placement is dismissed and does not
    /// clear it.
    /// </summary>
    private Action m_DismissCallback;

    private string SDK_KEY = "YOUR_TAPJOY_SDK_KEY";
    private string SENDER_ID = "YOUR_GCM_SENDER_ID"; // Sender ID - Used for Push Notifications

    private string NOTICE_PLACEMENT_NAME = "AppLaunch"; // Our Placement Name.
    private string INTERSTITIAL_PLACEMENT_NAME = "interstitial"; // Our Placement Name.



    public void Init()
    {
        Tapjoy.SetDebugEnabled(false);

        // Connection is attempted only while not connected, so repeated Init calls do not
        // reconnect.
        if (Tapjoy.IsConnected == false)
        {
            Tapjoy.Connect(SDK_KEY);
            Tapjoy.SetGcmSender(SENDER_ID);
        }
    }

    #region Unity Methods

    void OnEnable()
    {
        Debug.Log("Adding Tapjoy delegates");
        // These events are reached through the Tapjoy and TJPlacement types rather than an
        // instance, so OnDisable removes the same handlers to stop a disabled manager from
        // receiving them.
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;

        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
    }

    void OnDisable()
    {
        Debug.Log("Disabling and removing Tapjoy Delegates");
        Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleConnectFailure;

        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJPlacement.OnContentReady -= HandlePlacementContentReady;
        TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
    }
    #endregion

    public void LoadNoticePlacement()
    {
        m_DismissCallback = null;

        // Available content is shown at once; otherwise a new placement is created and requested,
        // and since the ready handler only logs, the notice appears only on a later call once
        // content is available.
        if (m_NoticePlacement != null && m_NoticePlacement.IsContentAvailable() != false)
        {
            m_NoticePlacement.ShowContent();
        }
        else
        {
            m_NoticePlacement = TJPlacement.CreatePlacement(NOTICE_PLACEMENT_NAME);
            if (m_NoticePlacement != null)
            {
                m_NoticePlacement.RequestContent();
            }
        }
    }

    public void LoadInterstitialPlacement()
    {
        m_DismissCallback = null;

        // An interstitial that already has content is kept instead of being requested again.
        if (m_InterstitialPlacement != null && m_InterstitialPlacement.IsContentAvailable() != false)
        {
            return;
        }

        m_InterstitialPlacement = TJPlacement.CreatePlacement(INTERSTITIAL_PLACEMENT_NAME);
        if (m_InterstitialPlacement != null)
        {
            m_InterstitialPlacement.RequestContent();
        }
    }

    public bool ShowInterstitialPlacement(Action callback)
    {
        // With no content available the callback is not stored and false is returned, so the
        // caller must continue on its own.
        if (m_InterstitialPlacement != null && m_InterstitialPlacement.IsContentAvailable() != false)
        {
            m_DismissCallback = callback;
            m_InterstitialPlacement.ShowContent();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each Tracking overload returns silently while not connected and otherwise passes its
    /// arguments unchanged to Tapjoy.TrackEvent.
    /// </summary>
    public void Tracking(string category, string name, long value)
    {
        if (Tapjoy.IsConnected == false)
        {
            return;
        }

        Tapjoy.TrackEvent(category, name, value);
    }

    public void Tracking(string category, string name, string param1, string param2 = null, long value = 0)
    {
        if (Tapjoy.IsConnected == false)
        {
            return;
        }

        Tapjoy.TrackEvent(category, name, param1, param2, value);
    }

    public void Tracking(string category, string name, string param1, string param2,
                         string valueName1, int value1 = 0, string valueName2 = null, int value2 = 0,
                         string valueName3 = null, long value3 = 0)
    {
        if (Tapjoy.IsConnected == false)
        {
            return;
        }

        Tapjoy.TrackEvent(category, name, param1, param2, valueName1, value1, valueName2, value2, valueName3, value3);
    }

    public void SetUserLevel(int level)
    {
        // The level is not sent while disconnected and is not kept for a later connection.
        if (Tapjoy.IsConnected == false)
        {
            return;
        }

        Tapjoy.SetUserLevel(level);
    }

#region Placement Delegate Methods

    /**
     * This method is called when the Placement request succeeds.
     */
    public void HandlePlacementRequestSuccess (TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementRequestSuccess " + placement.GetName());
    }

    /**
     * This method is called if the Placement was unable to connect to the TapjoyServer.
     */
    public void HandlePlacementRequestFailure (TJPlacement placement, string error)
    {
        Debug.Log("C#: HandlePlacementRequestFailure");
    }

    /**
     * This method is called when the Placement content is ready.
     */
    public void HandlePlacementContentReady (TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentReady");
    }

    /**
     * This method is called if the Placement is displaying. Not called in all cases.
     */
    public void HandlePlacementContentShow (TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentShow : " + placement.GetName());
    }

    /**
     * This method is called if the Placement has been dismissed from view. Not called in all cases.
     */
    public void HandlePlacementContentDismiss (TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentDismiss : " + placement.GetName());
        // The stored callback stays set after this call, so it may run again on a later dismissal
        // unless a load method clears it first.
        if (m_DismissCallback != null)
        {
            m_DismissCallback();
        }

    }

#endregion

#region SDK Connection Delegate Methods

    public void HandleConnectSuccess ()
    {
        Debug.Log("C#: Handle Connect Success");
    }

    public void HandleConnectFailure ()
    {
        Debug.Log("C#: Handle Connect Failure");
    }
#endregion
}
