/*
 * Init hides the top screen's bonus box and StartSetup shows it.
 */
using UnityEngine;

public class TopBonusBoxViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_BonusBox;

	public void Init() {
		m_BonusBox.SetActive(false);
	}

	public void StartSetup() {
		m_BonusBox.SetActive(true);
		Debug.Log("Top bonus box shown");
	}
}
