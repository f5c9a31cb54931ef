// Stands in for the native share sheet plug-in (Android intent / iOS activity view): the sheet
// logs what it would share, then closes at once and reports the close.
using System;
using UnityEngine;

public static class NativeShare
{
	private static Action s_CloseCallback;

	public static void SetCloseCallback(Action callback)
	{
		s_CloseCallback = callback;
	}

	public static void Share(string text, string filePath, string url, string subject)
	{
		Debug.Log("NativeShare: share \"" + text + "\" file=" + filePath + " url=" + url + " subject=" + subject);
		if (s_CloseCallback != null)
		{
			s_CloseCallback();
		}
	}
}
