/*
 * Shows the game-over object and counts one second of scaled time. Then it either goes straight to
 * the result or asks through the ContinueDialog. Init stores the continue and result callbacks and
 * hides the object; StartAnimation shows it and starts the timer.
 */
using System;
using UnityEngine;

public class GameOverViewController : MonoBehaviour {
	public enum STATE {
		NONE = 0,
		ANIMATION,
		FINISH,
	}

	private const float ANIMATION_TIME = 1f;

	[SerializeField]
	private GameObject m_GameOverObject;

	private STATE m_State;
	private float m_Time;
	private bool m_IsQuit;
	private Action m_CallbackContinue;
	private Action m_CallbackResult;

	public void Init(Action callbackContinue, Action callbackResult) {
		m_CallbackContinue = callbackContinue;
		m_CallbackResult = callbackResult;
		m_GameOverObject.SetActive(false);
		ChangeState(STATE.NONE);
	}

	/// <summary>
	/// isQuit: メニューから中断した場合はコンティニューを聞かずにリザルトへ
	/// </summary>
	public void StartAnimation(bool isQuit) {
		m_IsQuit = isQuit;
		m_Time = 0f;
		m_GameOverObject.SetActive(true);
		Debug.Log("Game Over");
		ChangeState(STATE.ANIMATION);
	}

	void Update() {
		switch(m_State) {
		case STATE.ANIMATION:
			{
				// deltaTime is scaled, so while GameSystem.Pause holds timeScale at 0 the timer
				// does not advance.
				m_Time += Time.deltaTime;
				if(m_Time < ANIMATION_TIME) { return; }
				// FINISH is set before the callbacks run, so later Updates never open the dialog
				// or call the result a second time.
				ChangeState(STATE.FINISH);
				if(m_IsQuit == true) {
					m_CallbackResult();
				} else {
					// The dialog's Yes runs the continue callback and No runs the result callback.
					Singleton<DialogManager>.Instance.ContinueDialog.Show(m_CallbackContinue, m_CallbackResult);
				}
			}
			break;
		}
	}

	private void ChangeState(STATE state) {
		m_State = state;
	}
}
