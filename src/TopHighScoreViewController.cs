/*
 * Shows the saved best score once, at Init; a newer record appears only after Init runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopHighScoreViewController : MonoBehaviour {
	[SerializeField]
	private Text m_HighScoreText;

	public void Init() {
		m_HighScoreText.text = Singleton<GameSystem>.Instance.GetUserRecordData().MaxScore.ToString();
		Debug.Log("Top high score: " + m_HighScoreText.text);
	}
}
