/*
 * Asks whether to continue after a game over. Show stores the Yes and No callbacks, sets the
 * localized message and opens the dialog. Each button plays a sound, hides the dialog and runs its
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContinueDialog : MonoBehaviour {
	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Text m_MessageText;

	private Action m_CallbackYes;
	private Action m_CallbackNo;

	public void Show(Action yesCallback, Action noCallback) {
		m_CallbackYes = yesCallback;
		m_CallbackNo = noCallback;
		m_MessageText.text = MasterData.TextResources.GetByKey("CONTINUE_DIALOG_MESSAGE");
		Debug.Log("ContinueDialog: " + m_MessageText.text);
		m_Dialog.Show(null);
	}

	public bool IsShow() {
		return gameObject.activeSelf;
	}

	public void OnClickYes() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		// GameSystem.CreateGameRecordData must already have run, because the record starts out
		// null.
		Singleton<GameSystem>.Instance.GetGameRecordData().AddContinueTotalCount();
		m_Dialog.Hide();
		m_CallbackYes();
	}

	public void OnClickNo() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_2_CLICK_CLOSE);
		m_Dialog.Hide();
		m_CallbackNo();
	}
}
