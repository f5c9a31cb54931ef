using UnityEngine;

/// <summary>
/// The loading indicator shown while the game waits on the network.
/// </summary>
public class LoadingManager : Singleton<LoadingManager> {
	private bool m_IsShow;

	public void Show() {
		Debug.Log("Loading");
		m_IsShow = true;
	}

	public void Hide() {
		m_IsShow = false;
	}

	public bool IsShow() {
		return m_IsShow;
	}
}
