using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the shown number up from its current value to a new one over COUNT_TIME seconds.
/// </summary>
public class ValueCountingObject : MonoBehaviour
{
	private const float COUNT_TIME = 1.0f;

	[SerializeField]
	private Text m_ValueText;

	private int m_StartValue;
	private int m_TargetValue;
	private int m_ShownValue;
	private float m_ElapsedTime;

	public void Init()
	{
		m_StartValue = 0;
		m_TargetValue = 0;
		m_ElapsedTime = 0f;
		SetShownValue(0);
	}

	public void SetValue(int value)
	{
		m_StartValue = m_ShownValue;
		m_TargetValue = value;
		m_ElapsedTime = 0f;
	}

	/// <summary>
	/// True once the shown number is the set value, so a value that did not change is already finished.
	/// </summary>
	public bool IsFinishCounting()
	{
		return m_ShownValue == m_TargetValue;
	}

	void Update()
	{
		if(IsFinishCounting()) { return; }

		m_ElapsedTime += Time.deltaTime;
		float t = Mathf.Clamp01(m_ElapsedTime / COUNT_TIME);
		SetShownValue(Mathf.RoundToInt(m_StartValue + (m_TargetValue - m_StartValue) * t));
	}

	private void SetShownValue(int value)
	{
		m_ShownValue = value;
		m_ValueText.text = value.ToString();
	}
}
