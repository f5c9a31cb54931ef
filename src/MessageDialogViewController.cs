/*
 * Runs one shared message dialog in two modes: a single OK button or a yes/no choice. Each Show
 * call stores the callbacks for its own buttons and clears the rest. Every click plays a sound,
 * clears all callbacks and hides the dialog, and only then runs the stored callback, if there is
 * one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessageDialogViewController : MonoBehaviour {
	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Text m_MessageText;

	private Action m_CallbackOk;
	private Action m_CallbackYes;
	private Action m_CallbackNo;

	/// <summary>
	/// OKボタンだけのダイアログ。閉じてからcallbackを呼ぶ
	/// </summary>
	public void ShowOneButtonDialog(string message, Action callback) {
		m_CallbackOk = callback;
		m_CallbackYes = null;
		// Clearing Yes and No keeps a callback left over from an earlier yes/no dialog from firing
		// here.
		m_CallbackNo = null;
		Show(message);
	}

	/// <summary>
	/// チュートリアルを遊ぶかどうかのはい/いいえダイアログ
	/// </summary>
	public void ShowDialogForTutorial(Action yesCallback, Action noCallback) {
		m_CallbackOk = null;
		m_CallbackYes = yesCallback;
		m_CallbackNo = noCallback;
		Show(MasterData.TextResources.GetByKey("RESULT_TUTORIAL_MESSAGE"));
	}

	/// <summary>
	/// With no callback, OK only closes the dialog.
	/// </summary>
	public void ShowNetworkError(Action callback = null) {
		ShowOneButtonDialog(MasterData.TextResources.GetByKey("NETWORK_ERROR_MESSAGE"), callback);
	}

	public void OnClickOk() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		Close(m_CallbackOk);
	}

	public void OnClickYes() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		Close(m_CallbackYes);
	}

	public void OnClickNo() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_2_CLICK_CLOSE);
		Close(m_CallbackNo);
	}

	private void Show(string message) {
		m_MessageText.text = message;
		Debug.Log("MessageDialog: " + message);
		m_Dialog.Show(null);
	}

	// The callbacks are cleared before the call, since a callback may open this dialog again.
	private void Close(Action callback) {
		m_CallbackOk = null;
		m_CallbackYes = null;
		m_CallbackNo = null;
		m_Dialog.Hide();
		// A button from the other mode finds its callback null and only closes the dialog.
		if(callback != null) {
			callback();
		}
	}
}
