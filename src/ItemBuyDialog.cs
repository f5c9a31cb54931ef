/*
 * Lets the player pick items 101 to 104 before a game and pay for them in jewels. Init stores the
 * OK and Cancel callbacks and clears the selection at normal prices; AllSetFree instead selects
 * every item at no cost. Show registers Cancel as the back-key handler, writes the list and opens
 * the dialog. OnClickItem toggles one item and refuses any choice the jewels can't cover. Jewels
 * are taken only when SetBuyItem is called, not when OK is pressed.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyDialog : MonoBehaviour {
	// 購入できる通常アイテム (MasterData.Gimics)
	private static readonly int[] ITEM_IDS = { 101, 102, 103, 104 };

	[SerializeField]
	private DialogComponent m_Dialog;
	[SerializeField]
	private Text m_MessageText;

	private Action m_CallbackOk;
	private Action m_CallbackCancel;
	/// <summary>
	/// Holds one flag per entry of ITEM_IDS, in the same order.
	/// </summary>
	private bool[] m_IsSelected = new bool[ITEM_IDS.Length];
	private bool m_IsFree;

	/// <summary>
	/// 何も選択していない有料の状態に戻す
	/// </summary>
	public void Init(Action okCallback, Action cancelCallback) {
		m_CallbackOk = okCallback;
		m_CallbackCancel = cancelCallback;
		SelectAll(false);
	}

	public void Show() {
		// The back key acts as Cancel, which pops this entry.
		Singleton<GameSystem>.Instance.PushBackKeyCallback(()=>{
			OnClickCancel();
		});
		UpdateText();
		m_Dialog.Show(null);
	}

	/// <summary>
	/// 全アイテムを無料で選択する
	/// </summary>
	public void AllSetFree() {
		SelectAll(true);
	}

	private void SelectAll(bool isFree) {
		m_IsFree = isFree;
		for(int i = 0; i < ITEM_IDS.Length; i++) {
			m_IsSelected[i] = isFree;
		}
	}

	/// <summary>
	/// 選択したアイテムの代金を宝石から引く。無料の場合は引かない
	/// </summary>
	public void SetBuyItem() {
		int price = GetTotalPrice();
		// Subtracts the total shown in the dialog; in free mode the total is 0, so jewels stay the
		// same.
		Singleton<GameSystem>.Instance.GetUserData().Jewel -= price;
		Debug.Log(string.Format("ItemBuyDialog: paid {0}, jewel {1}", price, Singleton<GameSystem>.Instance.GetUserData().Jewel));
	}

	public bool IsShow() {
		return gameObject.activeSelf;
	}

	public void OnClickItem(int gimicId) {
		// An id not in ITEM_IDS gives -1, and the array access then throws.
		int index = Array.IndexOf(ITEM_IDS, gimicId);
		// With 50 jewels, if items 101 and 102 cost 30 each, selecting 102 after 101 makes 60 >
		// 50, so 102 is turned back off.
		m_IsSelected[index] = !m_IsSelected[index];
		// 宝石が足りない選択はしない (外すのはいつでもできる)
		if(GetTotalPrice() > Singleton<GameSystem>.Instance.GetJewel()) { m_IsSelected[index] = false; }
		UpdateText();
	}

	// The ok callback pops the back key entry pushed in Show.
	public void OnClickOk() {
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_1_CLICK_BUTTON);
		m_Dialog.Hide();
		m_CallbackOk();
	}

	public void OnClickCancel() {
		Singleton<GameSystem>.Instance.PopBackKeyCallback();
		Singleton<SoundManager>.Instance.PlaySE(SOUNDLIST.SE_2_CLICK_CLOSE);
		m_Dialog.Hide();
		m_CallbackCancel();
	}

	private int GetTotalPrice() {
		// Free mode costs 0 whatever is selected.
		if(m_IsFree == true) { return 0; }
		int price = 0;
		for(int i = 0; i < ITEM_IDS.Length; i++) {
			if(m_IsSelected[i] == true) {
				price += MasterData.Gimics.Get(ITEM_IDS[i]).price;
			}
		}
		return price;
	}

	private void UpdateText() {
		var text = new StringBuilder();
		for(int i = 0; i < ITEM_IDS.Length; i++) {
			var gimic = MasterData.Gimics.Get(ITEM_IDS[i]);
			// Each row reads like "[x] name 30", or "[ ] name FREE" in free mode.
			text.AppendFormat("[{0}] {1} {2}\n", m_IsSelected[i] ? "x" : " ", gimic.name, m_IsFree ? "FREE" : gimic.price.ToString());
		}
		text.AppendFormat("TOTAL {0} / JEWEL {1}", GetTotalPrice(), Singleton<GameSystem>.Instance.GetJewel());
		m_MessageText.text = text.ToString();
		Debug.Log("ItemBuyDialog: " + m_MessageText.text);
	}
}
