/*
 * Shows the map background and times a one-second stage change: StartAnimation sets the state to
 * ANIMATION, Update adds each frame's time, and IsFinished turns true once a second has passed.
 */
using UnityEngine;

public class MapBackGroundViewController : MonoBehaviour {
	public enum STATE {
		NONE = 0,
		ANIMATION,
		FINISH,
	}

	// 次のステージへ移る演出の時間(秒)
	private const float ANIMATION_TIME = 1f;

	[SerializeField]
	private GameObject m_BackGroundObject;

	private STATE m_State;
	private float m_Time;

	public void Init() {
		m_BackGroundObject.SetActive(false);
		ChangeState(STATE.NONE);
	}

	public void LoadMapBackground() {
		m_BackGroundObject.SetActive(true);
	}

	public void StartAnimation() {
		m_Time = 0f;
		ChangeState(STATE.ANIMATION);
	}

	/// <summary>
	/// Only ANIMATION does any work; FINISH stays until StartAnimation or Init is called again.
	/// </summary>
	void Update() {
		switch(m_State) {
		case STATE.ANIMATION:
			{
				m_Time += Time.deltaTime;
				if(m_Time >= ANIMATION_TIME) {
					ChangeState(STATE.FINISH);
				}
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
