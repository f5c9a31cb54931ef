/*
 * Runs one pick-up effect. StartAnimation stores the item id and rarity and shows the effect.
 * After one second of scaled time, Update hides it and opens ShowAdDialogViewController for that
 * item. The dialog's first callback logs the item name and, for the heart item 302, adds a life
 * through GameSystem.IncreaseLife; the second callback does nothing.
 */
using UnityEngine;

/// <summary>
/// The pick-up effect of an item an NPC carried: after it plays, the dialog offers the item.
/// </summary>
public class GimicGetEffectViewController : MonoBehaviour {
	public enum STATE {
		NONE = 0,
		ANIMATION,
	}

	private const float ANIMATION_TIME = 1f;
	private const int HEART_GIMIC_ID = 302;

	[SerializeField]
	private GameObject m_EffectObject;

	private STATE m_State;
	private float m_Time;
	private int m_GimicId;
	private bool m_IsRare;

	public void Init() {
		m_EffectObject.SetActive(false);
		ChangeState(STATE.NONE);
	}

	public void StartAnimation(int gimicId, bool isRare) {
		m_GimicId = gimicId;
		m_IsRare = isRare;
		m_Time = 0f;
		m_EffectObject.SetActive(true);
		ChangeState(STATE.ANIMATION);
	}

	void Update() {
		switch(m_State) {
		case STATE.ANIMATION:
			{
				m_Time += Time.deltaTime;
				if(m_Time < ANIMATION_TIME) { return; }
				m_EffectObject.SetActive(false);
				ChangeState(STATE.NONE);

				// The id is copied into a local so the callback keeps this pick-up's id, even if a
				// later StartAnimation changes m_GimicId before the dialog answers.
				int gimicId = m_GimicId;
				Singleton<DialogManager>.Instance.ShowAdDialogViewController.Show(gimicId, m_IsRare, ()=>{
					Debug.Log("Item got: " + MasterData.Gimics.Get(gimicId).name);
					if(gimicId == HEART_GIMIC_ID) {
						Singleton<GameSystem>.Instance.IncreaseLife();
					}
				}, ()=>{
				});
			}
			break;
		}
	}

	private void ChangeState(STATE state) {
		m_State = state;
	}

	public bool IsAnimation() {
		return m_State == STATE.ANIMATION;
	}
}
