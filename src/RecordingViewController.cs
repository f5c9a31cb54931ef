/*
 * Toggles screen recording: the first click starts it and counts it in the record data, the next
 * click stops it, and the indicator is shown while recording.
 */
using UnityEngine;

public class RecordingViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_RecordingObject;

	private bool m_IsRecording;

	public void Init() {
		m_IsRecording = false;
		m_RecordingObject.SetActive(false);
	}

	public void OnClickRecording() {
		if(m_IsRecording == false) {
			Singleton<EveryplayManager>.Instance.StartRecording();
			Singleton<GameSystem>.Instance.GetGameRecordData().AddRecordingCount();
		} else {
			Singleton<EveryplayManager>.Instance.StopRecording();
		}
		m_IsRecording = !m_IsRecording;
		m_RecordingObject.SetActive(m_IsRecording);
	}
}
