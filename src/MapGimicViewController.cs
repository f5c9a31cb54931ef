/*
 * Hides the parent of the placed gimmicks; Init and AllDisappearOnly both do it by deactivating
 * that one object.
 */
using UnityEngine;

public class MapGimicViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_GimicObjects;

	public void Init() {
		m_GimicObjects.SetActive(false);
	}

	/// <summary>
	/// 置いたギミックを全て消す(次のステージへ移る時)
	/// </summary>
	public void AllDisappearOnly() {
		m_GimicObjects.SetActive(false);
	}
}
