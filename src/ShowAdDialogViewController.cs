/*
 * Shows a dialog that offers a gimmick item: a plain item is taken with one button, while a rare
 * one is granted after a rewarded video ad. Show fills in the texts and sprites, pushes a back-key
 * handler and stores the callbacks. The button handlers then either grant the item at once or
 * start the ad, and MovieRewardCallback handles the ad's status. The item is granted when the ad
 * reports CLOSED, and the back-key handler is popped when the item is granted or the dialog is
 * dismissed.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections;
using MasterData;

public class ShowAdDialogViewController : MonoBehaviour
{
	[SerializeField]
	private Sprite[] m_BackGroundSprites;
	[SerializeField]
	private Sprite[] m_TitleSprites;
	[SerializeField]
	private Sprite[] m_NpcSprites;

	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Image m_BackGroundGimic;
	[SerializeField]
	private Image m_TitleImage;
	[SerializeField]
	private Image m_ImageGimic;
	[SerializeField]
	private Image m_ImageNpc;
	[SerializeField]
	private GameObject m_OkButton;
	[SerializeField]
	private GameObject m_ShowAdButton;
	[SerializeField]
	private GameObject m_CloseButton;
	[SerializeField]
	private Text m_ItemNameText;
	[SerializeField]
	private Text m_ItemDescriptionText;
	[SerializeField]
	private Text m_MessageText;
	[SerializeField]
	private Text m_ShowAdButtonText;

	[SerializeField]
	private GameObject m_EffectParent;

	private Action m_CallbackYes;
	private Action m_CallbackNo;

	private int m_GimicId;
	private bool m_IsRare;

	public void Show (int gimicId,bool isRare,Action yesCallback,Action noCallback)
	{
		// Once the game is over nothing is shown, and the callbacks stored by an earlier call stay
		// in place.
		if (Singleton<GameSystem>.Instance.IsGameOver ()) {
			return;
		}

		// Starts with only the close button visible; each branch below switches on the button it
		// needs.
		m_OkButton.SetActive(false);
		m_ShowAdButton.SetActive(false);
		m_CloseButton.SetActive(true);

		m_GimicId = gimicId;
		m_IsRare = isRare;

		// Pushed here and popped in OnClickButtonNo or GetItem, so the back key acts as No while
		// the dialog is up.
		Singleton<GameSystem>.Instance.PushBackKeyCallback (()=>{
			OnClickButtonNo();
		});

		m_ImageGimic.sprite = Singleton<ResourceManager>.Instance.GetGimicIconSprite(m_GimicId);
		// Text keys are built from the id, e.g. id 302 gives GIMIC_NAME_ID_302.
		string key = string.Format("GIMIC_NAME_ID_{0}",m_GimicId);
		string text = TextResources.GetByKey (key);
		m_ItemNameText.text = text;
		m_ItemNameText.font = Singleton<ResourceManager> .Instance.GetFont();

		key = string.Format("GIMIC_DESCRIPTION_ID_{0}",m_GimicId);
		text = TextResources.GetByKey (key);m_ItemDescriptionText.text = text;
		m_ItemDescriptionText.font = Singleton<ResourceManager> .Instance.GetFont();

		// A plain item uses the index 0 sprites, a lone OK button and no message or effects. A
		// rare item uses index 1, the ad message and button, and keeps the close button.
		if (!isRare) {
			m_TitleImage.sprite = m_TitleSprites [0];
			m_TitleImage.SetNativeSize ();
			m_MessageText.gameObject.SetActive(false);
			m_CloseButton.SetActive(false);
			m_OkButton.transform.localPosition = new Vector3(0f,-370f,0f);
			m_OkButton.SetActive(true);
			m_ItemDescriptionText.transform.localPosition = new Vector3(0f,-185f,0f);
			m_BackGroundGimic.sprite = m_BackGroundSprites [0];
			m_EffectParent.SetActive (false);

		} else {
			m_TitleImage.sprite = m_TitleSprites [1];
			m_TitleImage.SetNativeSize ();

			m_MessageText.text = TextResources.GetByKey ("GAME_SHOW_AD_DIALOG_MESSAGE");
			m_MessageText.font = Singleton<ResourceManager> .Instance.GetFont();
			m_MessageText.gameObject.SetActive(true);
			m_ShowAdButtonText.text = TextResources.GetByKey ("GAME_SHOW_AD_DIALOG_BUTTON");
			m_ShowAdButtonText.font = Singleton<ResourceManager> .Instance.GetFont();
			m_ShowAdButton.transform.localPosition = new Vector3(0f,-300f,0f);
			m_ShowAdButton.SetActive(true);
			m_ItemDescriptionText.transform.localPosition = new Vector3(0f,-120f,0f);
			m_BackGroundGimic.sprite = m_BackGroundSprites [1];
			m_EffectParent.SetActive (true);
		}

		// Reset to 60 on every call, then lowered to 40 under the big-font setting.
		m_ShowAdButtonText.fontSize = 60;
		if (Singleton<GameSystem>.Instance.IsBigFont()) {
			m_ShowAdButtonText.fontSize = 40;
		}

		m_ImageNpc.sprite = m_NpcSprites [0];
		if (m_GimicId == 302) {	// ハート
			m_ImageNpc.sprite = m_NpcSprites [1];
		}
		
		m_CallbackYes = yesCallback;
		m_CallbackNo = noCallback;

		m_Dialog.Show (null);
	}

	public void Hide()
	{
		m_Dialog.Hide();
	}

	public bool IsShow()
	{
		// Checks only this object's own active flag, not whether its parents are active.
		return gameObject.activeSelf;
	}

	public void OnClickButtonGet()
	{
		Hide ();
		GetItem ();

	}

	public void OnClickButtonYes()
	{
		Singleton<SoundManager>.Instance.PlaySE (SOUNDLIST.SE_1_CLICK_BUTTON);

		// Plain items are granted at once; rare ones need a reachable network before the ad is
		// requested.
		if (!m_IsRare) {
			Hide ();
			GetItem ();
			return;
		}

		if(Application.internetReachability == NetworkReachability.NotReachable) {
			FailedShowAd();
			return;
		}


		// This object is handed to the ad utility before playback; MovieRewardCallback receives
		// the status updates.
		AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject(this.gameObject);
		AdfurikunMovieRewardUtility.instance.playMovieReward();
	}

	public void OnClickButtonNo()
	{	
		// The handler is popped before the null check, so it is removed even without a No
		// callback. In that case the dialog also stays open.
		Singleton<GameSystem>.Instance.PopBackKeyCallback ();
		Singleton<SoundManager>.Instance.PlaySE (SOUNDLIST.SE_2_CLICK_CLOSE);
		if (m_CallbackNo == null) {
			return;
		}
		m_CallbackNo ();

		Hide ();
		
	}

	private void GetItem()
	{
		Singleton<ViewControllerManager>.Instance.GimicSelectViewController.Reset ();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// A rare grant bumps the stored rare count and sends the new total for the achievement.
		if (m_IsRare) {
			Singleton<GameSystem>.Instance.GetUserRecordData ().AddGetRareGimic ();
			Singleton<GameCenterManager>.Instance.SendBuyRareGimicAchievement(Singleton<GameSystem> .Instance.GetUserRecordData().TotalCountGetRareGimic);
		}

		if(m_CallbackYes != null) {
			m_CallbackYes();
		}
		// Pops the back-key handler pushed by Show, since this path does not pass through
		// OnClickButtonNo.
		Singleton<GameSystem>.Instance.PopBackKeyCallback ();
	}

	private void SuccessShowAd ()
	{
		// Runs on CLOSED: it grants the item and restarts the music stopped at START. Id 302 is
		// tracked as a heart bonus with count 1; other ids are tracked by their master-data name.
		Hide ();
		GetItem ();

		// tapjoy
		if (m_GimicId != 302) {

			var name = MasterData.Gimics.Get (m_GimicId).name;
			Singleton<TapjoyManager> .Instance.Tracking ("bonus", "bonus-rare_item_ad", name);
		} else {
			Singleton<TapjoyManager> .Instance.Tracking ("bonus", "bonus-heart_ad", 1);
		}
		Singleton<SoundManager>.Instance.PlayBGM ();
	}

	private void FailedShowAd()
	{
		// Failure is tracked only while online; the offline case from OnClickButtonYes just shows
		// the error dialog.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (m_GimicId != 302) {
				Singleton<TapjoyManager> .Instance.Tracking ("ad_video", "ad_video", "game_item_pierrot", "failure");
			} else {
				// ハート
				Singleton<TapjoyManager> .Instance.Tracking ("ad_video", "ad_video", "game_heart_pierrot", "failure");
			}
		}
		Singleton<DialogManager>.Instance.MessageDialogViewController.ShowNetworkError ();
	}

	private void MovieRewardCallback(System.Collections.ArrayList arr)
	{	
		// The array holds the status, the app id and the ad network key, in that order.
		AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)arr[0];
		string appID = arr[1] as string;
		string adnetworkKey = arr[2] as string;
		
		switch (status)
		{
		// NOT_READY reports a failure, START stops the music and CLOSED grants the reward; the
		// other statuses only log.
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.NOT_READY:
			FailedShowAd();
			Debug.Log(appID + ":準備が未完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAYABLE:
			Debug.Log(appID + ":準備完了(" + adnetworkKey + ")");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.START:
			Singleton<SoundManager>.Instance.StopBGM ();
			Debug.Log(appID + ":再生開始");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.COMPLETE:
			Debug.Log(appID + ":再生完了");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FAILED:
			Debug.Log(appID + ":再生失敗");
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSED:
			SuccessShowAd();
			Debug.Log(appID + ":閉じる");
			break;
		
		}
	}
}
