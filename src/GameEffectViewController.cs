/*
 * Hides the play screen's effect object when Init is called.
 */
using UnityEngine;

public class GameEffectViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_EffectObject;

	public void Init() {
		m_EffectObject.SetActive(false);
	}
}
