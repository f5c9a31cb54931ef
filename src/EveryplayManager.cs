using UnityEngine;

/// <summary>
/// Records the play with Everyplay and opens its sharing modal; a finished recording is kept until
/// Reset.
/// </summary>
public class EveryplayManager : Singleton<EveryplayManager>
{
	private bool m_IsRecordingFinished = false;

	void OnEnable()
	{
		Everyplay.RecordingStopped += HandleRecordingStopped;
	}

	void OnDisable()
	{
		Everyplay.RecordingStopped -= HandleRecordingStopped;
	}

	public void Reset()
	{
		m_IsRecordingFinished = false;
	}

	public void StartRecording()
	{
		m_IsRecordingFinished = false;
		Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		Everyplay.StopRecording();
	}

	public bool IsRecordingFinished()
	{
		return m_IsRecordingFinished;
	}

	public void ShowShare(int score)
	{
		Everyplay.SetMetadata("score", score);
		Everyplay.ShowSharingModal();
	}

	void HandleRecordingStopped()
	{
		m_IsRecordingFinished = true;
		Debug.Log("EveryplayManager: recording finished");
	}
}
