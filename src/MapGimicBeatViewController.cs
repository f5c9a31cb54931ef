/*
 * Hides the parent of the beat objects on Init; this class never shows it again.
 */
using UnityEngine;

public class MapGimicBeatViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_BeatObjects;

	public void Init() {
		m_BeatObjects.SetActive(false);
	}
}
