using System;
using UnityEngine;

/// <summary>
/// Opens the native share sheet. The close callback may be set after Share: a sheet that has
/// already closed runs it as soon as it is set.
/// </summary>
public class ShareManager : Singleton<ShareManager>
{
	private Action m_CloseCallback;
	private bool m_IsClosed = false;

	public void Share(string text, string filePath, string url, string subject)
	{
		m_CloseCallback = null;
		m_IsClosed = false;
		NativeShare.SetCloseCallback(HandleClose);
		NativeShare.Share(text, filePath, url, subject);
	}

	public void CallSetCloseCallback(Action callback)
	{
		if (m_IsClosed)
		{
			m_IsClosed = false;
			callback();
			return;
		}
		m_CloseCallback = callback;
	}

	void HandleClose()
	{
		Debug.Log("ShareManager: share sheet closed");
		if (m_CloseCallback == null)
		{
			m_IsClosed = true;
			return;
		}
		Action callback = m_CloseCallback;
		m_CloseCallback = null;
		callback();
	}
}
