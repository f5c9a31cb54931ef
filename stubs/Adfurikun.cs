// Stands in for the Adfurikun reward video plug-in (AdfurikunMovieRewardUtility): a video that
// plays through at once, reporting START, COMPLETE and CLOSED to the source object.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility
{
	public enum ADF_MovieStatus
	{
		NOT_READY,
		PLAYABLE,
		START,
		COMPLETE,
		FAILED,
		CLOSED
	}

	private const string APP_ID = "YOUR_ADFURIKUN_APP_ID";
	private const string ADNETWORK_KEY = "stand-in";

	private static AdfurikunMovieRewardUtility s_Instance;

	private GameObject m_SrcObject;

	public static AdfurikunMovieRewardUtility instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new AdfurikunMovieRewardUtility();
			}
			return s_Instance;
		}
	}

	public void setMovieRewardSrcObject(GameObject obj)
	{
		m_SrcObject = obj;
	}

	public void playMovieReward()
	{
		Debug.Log("Adfurikun: reward video played");
		SendStatus(ADF_MovieStatus.START);
		SendStatus(ADF_MovieStatus.COMPLETE);
		SendStatus(ADF_MovieStatus.CLOSED);
	}

	private void SendStatus(ADF_MovieStatus status)
	{
		m_SrcObject.SendMessage("MovieRewardCallback", new ArrayList { status, APP_ID, ADNETWORK_KEY });
	}
}
