/*
 * Start button of the top screen: it hands the stage to start to the callback given to Init, which
 * is stage 1, or the tutorial stage 9001 while the tutorial is not finished.
 */
using System;
using UnityEngine;

public class TopButtonViewController : MonoBehaviour {
	private Action<int> m_CallbackStart;

	public void Init(Action<int> callbackStart) {
		m_CallbackStart = callbackStart;
	}

	/// <summary>
	/// スタートボタン。チュートリアルを終えていなければチュートリアル(9001)を始める
	/// </summary>
	public void OnClickStart() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		int stageId = 1;
		if(Singleton<GameSystem>.Instance.GetUserData().IsFinisehdTutorial == false) {
			stageId = 9001;
		}
		m_CallbackStart(stageId);
	}
}
