/*
 * Top screen NPCs: Init hides them and StartNpcs shows them, so they appear only when StartNpcs is
 * called.
 */
using UnityEngine;

public class TopBackGroundViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_Npcs;

	/// <summary>
	/// NPCはフェードインが終わってから歩き出す
	/// </summary>
	public void Init() {
		m_Npcs.SetActive(false);
	}

	public void StartNpcs() {
		m_Npcs.SetActive(true);
		Debug.Log("Top NPCs start");
	}
}
