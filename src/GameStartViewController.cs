/*
 * Shows the localized game-start text for 1.5 seconds of scaled time, then hides it and runs the
 * callback given to StartAnimation. IsFinished stays true until the next Init or StartAnimation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameStartViewController : MonoBehaviour {
	public enum STATE {
		NONE = 0,
		ANIMATION,
		FINISH,
	}

	private const float ANIMATION_TIME = 1.5f;

	[SerializeField]
	private Text m_StartText;

	private STATE m_State;
	private float m_Time;
	private Action m_Callback;

	public void Init() {
		m_StartText.gameObject.SetActive(false);
		ChangeState(STATE.NONE);
	}

	public void StartAnimation(Action callback) {
		m_Callback = callback;
		m_Time = 0f;
		m_StartText.text = MasterData.TextResources.GetByKey("GAME_START_MESSAGE");
		m_StartText.gameObject.SetActive(true);
		Debug.Log(m_StartText.text);
		ChangeState(STATE.ANIMATION);
	}

	void Update() {
		switch(m_State) {
		case STATE.ANIMATION:
			{
				m_Time += Time.deltaTime;
				if(m_Time < ANIMATION_TIME) { return; }
				m_StartText.gameObject.SetActive(false);
				// The state is set before the callback, so the callback already sees IsFinished as
				// true and may start a new animation.
				ChangeState(STATE.FINISH);
				m_Callback();
			}
			break;
		}
	}

	private void ChangeState(STATE state) {
		m_State = state;
	}

	public bool IsFinished() {
		return m_State == STATE.FINISH;
	}
}
