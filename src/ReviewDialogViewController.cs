/*
 * Dialog asking for a review, with its message taken from TextResources. Review opens the store
 * page and saves the current local time in ticks as ReviewedTime. Later saves the IsLaterReview
 * flag. Both save the user data at once and hide the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReviewDialogViewController : MonoBehaviour {
	// ストアのアプリページ (placeholder address)
	private const string STORE_URL = "https://store.example.com/apps/com.example.games.hsg";

	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Text m_MessageText;

	public void Show() {
		m_MessageText.text = MasterData.TextResources.GetByKey("REVIEW_DIALOG_MESSAGE");
		Debug.Log("ReviewDialog: " + m_MessageText.text);
		m_Dialog.Show(null);
	}

	public void OnClickReview() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		Application.OpenURL(STORE_URL);
		// Ticks count 100-nanosecond steps from year 1, not unix seconds like LoginTime.
		Singleton<GameSystem>.Instance.GetUserData().ReviewedTime = DateTime.Now.Ticks;
		Singleton<GameSystem>.Instance.SaveUserData();
		m_Dialog.Hide();
	}

	public void OnClickLater() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_2_CLICK_CLOSE);
		Singleton<GameSystem>.Instance.GetUserData().IsLaterReview = true;
		Singleton<GameSystem>.Instance.SaveUserData();
		m_Dialog.Hide();
	}
}
