/*
 * Shows the player's jewel count, read from GameSystem once at Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopJewelViewController : MonoBehaviour {
	[SerializeField]
	private Text m_JewelText;

	public void Init() {
		m_JewelText.text = Singleton<GameSystem>.Instance.GetJewel().ToString();
		Debug.Log("Top jewel: " + m_JewelText.text);
	}
}
