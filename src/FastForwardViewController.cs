/*
 * Toggles double speed on the play screen. OnClickFastForward switches Time.timeScale between 2
 * and 1. Each speed-up is counted in the current GameRecordData, and the real seconds spent fast
 * are added when play slows back down.
 */
using UnityEngine;

public class FastForwardViewController : MonoBehaviour {
	private const float FAST_FORWARD_SCALE = 2f;

	[SerializeField]
	private GameObject m_FastForwardButton;
	[SerializeField]
	private GameObject m_MessageObject;

	private bool m_IsFastForward;
	private float m_StartTime;

	public void Init() {
		m_IsFastForward = false;
		m_FastForwardButton.SetActive(false);
		m_MessageObject.SetActive(false);
	}

	/// <summary>
	/// Hiding the button while fast goes back to normal speed, so the time spent fast is kept.
	/// </summary>
	public void SetActive(bool isActive) {
		// Turning speed back to normal first makes the fast time get recorded before the button
		// hides.
		if(isActive == false && m_IsFastForward == true) {
			OnClickFastForward();
		}
		m_FastForwardButton.SetActive(isActive);
	}

	public void ShowMessage() {
		m_MessageObject.SetActive(true);
	}

	public void HideMessage() {
		m_MessageObject.SetActive(false);
	}

	public void OnClickFastForward() {
		m_IsFastForward = !m_IsFastForward;
		if(m_IsFastForward == true) {
			Time.timeScale = FAST_FORWARD_SCALE;
			// realtimeSinceStartup ignores timeScale, so the time recorded is real time: 10 real
			// seconds at double speed add 10, not 20.
			m_StartTime = Time.realtimeSinceStartup;
			Singleton<GameSystem>.Instance.GetGameRecordData().AddFastForwardCount();
		} else {
			Time.timeScale = 1f;
			Singleton<GameSystem>.Instance.GetGameRecordData().AddFastForwardTime(Time.realtimeSinceStartup - m_StartTime);
		}
		Debug.Log(string.Format("Speed x{0}", Time.timeScale));
	}
}
