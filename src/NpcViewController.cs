using UnityEngine;

/// <summary>
/// NPCs walking the map are the play logic's, which this code base does not hold: this places and
/// clears their parent object and tells how many come.
/// </summary>
public class NpcViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_NpcObjects;

	public void Init() {
		m_NpcObjects.SetActive(false);
	}

	public void Reset() {
		m_NpcObjects.SetActive(false);
	}

	public void NpcResetForContinue() {
		m_NpcObjects.SetActive(false);
	}

	public void DeployNpcObject() {
		m_NpcObjects.SetActive(true);
		Debug.Log(string.Format("Npc deployed: {0}", Singleton<StageManager>.Instance.GetMaxNpcCount()));
	}

	public void DeployNpcObjectForTutorial() {
		m_NpcObjects.SetActive(true);
		Debug.Log(string.Format("Tutorial npc deployed: {0}", Singleton<StageManager>.Instance.GetMaxNpcCount()));
	}

	public void StartTutorialNpcs() {
		Debug.Log("Tutorial npcs start");
	}

	public void StopAllNpcAction() {
		Debug.Log("Npcs stop");
	}

	public bool IsFinishAllNpc() {
		return Singleton<StageManager>.Instance.GetLeftNpcCount() <= 0;
	}
}
