using System;
using UnityEngine;

/// <summary>
/// Fades the screen in and out. The callback runs from Update once the fade's time has passed,
/// never inside FadeIn/FadeOut, so a caller may change its own state after starting a fade.
/// </summary>
public class FadeManager : Singleton<FadeManager> {
	public enum STATE {
		NONE = 0,
		FADE_LOOP,
	}

	private STATE m_State;
	private float m_FadeTime;
	private float m_ElapsedTime;
	private Action m_Callback;

	public void FadeIn(float seconds, Action callback) {
		Debug.Log("FadeIn");
		StartFade(seconds, callback);
	}

	public void FadeOut(float seconds, Action callback) {
		Debug.Log("FadeOut");
		StartFade(seconds, callback);
	}

	public bool IsFade() {
		return m_State != STATE.NONE;
	}

	private void StartFade(float seconds, Action callback) {
		m_FadeTime = seconds;
		m_ElapsedTime = 0f;
		m_Callback = callback;
		ChangeState(STATE.FADE_LOOP);
	}

	void Update() {
		switch(m_State) {
		case STATE.FADE_LOOP:
			{
				m_ElapsedTime += Time.deltaTime;
				if(m_ElapsedTime < m_FadeTime) { return; }

				// The state is cleared before the callback so that the callback may start the next fade.
				Action callback = m_Callback;
				m_Callback = null;
				ChangeState(STATE.NONE);
				if(callback != null) {
					callback();
				}
			}
			break;
		}
	}

	private void ChangeState(STATE state) {
		m_State = state;
	}
}
