/*
 * Sets up the map view: Init hides the map pieces and the beat gimmick, LoadMapData labels the map
 * with the stage's map id from StageManager, and the Deploy methods show the hidden objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapViewController : MonoBehaviour {
	[SerializeField]
	private Text m_MapText;
	[SerializeField]
	private GameObject m_MapPieceObject;
	[SerializeField]
	private GameObject m_BeatGimicObject;

	public void Init() {
		m_MapPieceObject.SetActive(false);
		m_BeatGimicObject.SetActive(false);
	}

	/// <summary>
	/// ステージのマップを読み込む
	/// </summary>
	public void LoadMapData(bool isNewStart) {
		m_MapText.text = string.Format("Map {0}", Singleton<StageManager>.Instance.GetStageMapId());
		Debug.Log(m_MapText.text);
	}

	public void DeployMapPieceObjects() {
		m_MapPieceObject.SetActive(true);
	}

	public void DeployBeatGimic(bool isAnimation) {
		m_BeatGimicObject.SetActive(true);
	}
}
