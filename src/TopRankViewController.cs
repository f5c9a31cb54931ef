/*
 * Shows the player's rank on the top screen as a plain number, set by SetRank.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopRankViewController : MonoBehaviour {
	[SerializeField]
	private Text m_RankText;

	/// <summary>
	/// ランキングを読み込むまでは空欄
	/// </summary>
	public void Init() {
		m_RankText.text = string.Empty;
	}

	public void SetRank(int rank) {
		m_RankText.text = rank.ToString();
		Debug.Log("Top rank: " + m_RankText.text);
	}
}
