/*
 * Hides the miss effect object on Init; this class never shows it.
 */
using UnityEngine;

public class MissEffectViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_EffectObject;

	public void Init() {
		m_EffectObject.SetActive(false);
	}
}
