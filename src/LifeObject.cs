using UnityEngine;

/// <summary>
/// One heart of the life view: full (active) or lost.
/// </summary>
public class LifeObject : MonoBehaviour
{
	private bool m_IsActive;

	public void Init()
	{
		m_IsActive = true;
		gameObject.SetActive(true);
	}

	public void SetActiveObject(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public void StartDecreaseLife()
	{
		m_IsActive = false;
	}

	/// <summary>
	/// Also shows the heart, since the fourth heart starts hidden.
	/// </summary>
	public void StartIncreaseLife()
	{
		m_IsActive = true;
		gameObject.SetActive(true);
	}

	public bool IsActive()
	{
		return m_IsActive;
	}
}
