using System;
using UnityEngine;

/// <summary>
/// The item buttons, the menu button and the tutorial's skip button of the play screen.
/// </summary>
public class GimicSelectViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_SelectObjects;
	[SerializeField]
	private GameObject m_TutorialSkipButton;

	private Action m_CallbackQuit;

	public void Init(Action callbackQuit) {
		m_CallbackQuit = callbackQuit;
		m_SelectObjects.SetActive(false);
		m_TutorialSkipButton.SetActive(Singleton<GameSystem>.Instance.IsTutorial);
	}

	/// <summary>
	/// 選択中のギミックを離す. The item held under the finger is the play logic's, not kept here.
	/// </summary>
	public void Reset() {
	}

	public void SetEnableTouch(bool isEnable) {
		m_SelectObjects.SetActive(isEnable);
	}

	/// <summary>
	/// 次のステージのギミックボタンを並べる
	/// </summary>
	public void SetSelectObjects() {
		m_SelectObjects.SetActive(true);
	}

	public void OnClickMenu() {
		Singleton<GameSystem>.Instance.Pause();
		Singleton<DialogManager>.Instance.PauseDialog.Show();
	}

	public void OnClickTutorialSkip() {
		m_CallbackQuit();
	}
}
