/*
 * Hides the map cursor object on Init; this class never shows it again.
 */
using UnityEngine;

public class MapCursorViewController : MonoBehaviour {
	[SerializeField]
	private GameObject m_CursorObject;

	public void Init() {
		m_CursorObject.SetActive(false);
	}
}
