// Stands in for the Everyplay gameplay-video plug-in: recording and the sharing modal only log;
// no video is captured.
using UnityEngine;

public static class Everyplay
{
	public delegate void RecordingStoppedDelegate();

	public static event RecordingStoppedDelegate RecordingStopped;

	public static void StartRecording()
	{
		Debug.Log("Everyplay: recording started");
	}

	public static void StopRecording()
	{
		Debug.Log("Everyplay: recording stopped");
		if (RecordingStopped != null)
		{
			RecordingStopped();
		}
	}

	public static void SetMetadata(string key, object val)
	{
		Debug.Log("Everyplay: metadata " + key + "=" + val);
	}

	public static void ShowSharingModal()
	{
		Debug.Log("Everyplay: sharing modal shown");
	}
}
