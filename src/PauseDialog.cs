/*
 * Pause dialog: Show pushes a back-key handler that resumes, and each button pops that handler
 * once, so the back-key stack stays balanced. Resume also resumes the game. Quit hides the dialog
 * and then runs the callback set by Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : MonoBehaviour {
	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Text m_MessageText;

	private Action m_CallbackQuit;

	public void Init(Action quitCallback) {
		m_CallbackQuit = quitCallback;
	}

	public void Show() {
		// The back key resumes, which pops this entry.
		Singleton<GameSystem>.Instance.PushBackKeyCallback(()=>{
			OnClickResume();
		});
		m_MessageText.text = MasterData.TextResources.GetByKey("PAUSE_DIALOG_MESSAGE");
		Debug.Log("PauseDialog: " + m_MessageText.text);
		m_Dialog.Show(null);
	}

	public void OnClickResume() {
		Singleton<GameSystem>.Instance.PopBackKeyCallback();
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_2_CLICK_CLOSE);
		Singleton<GameSystem>.Instance.Resume();
		m_Dialog.Hide();
	}

	public void OnClickQuit() {
		Singleton<GameSystem>.Instance.PopBackKeyCallback();
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		m_Dialog.Hide();
		// Init must have run first, because the callback is called without a null check.
		m_CallbackQuit();
	}
}
