/*
 * Shows the current wave and the stage's wave count through the STAGE_WAVE_FORMAT text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageWaveViewController : MonoBehaviour {
	[SerializeField]
	private Text m_WaveText;

	public void Init() {
		UpdateWave();
	}

	/// <summary>
	/// 今のWave / ステージのWave数 を表示する
	/// </summary>
	public void UpdateWave() {
		string format = MasterData.TextResources.GetByKey("STAGE_WAVE_FORMAT");
		// {0} takes the current wave and {1} the count, so a format "{0}/{1}" with 2 and 5 shows
		// "2/5".
		m_WaveText.text = string.Format(format, Singleton<StageManager>.Instance.GetCurrentWaveNum(), Singleton<StageManager>.Instance.GetStageWaveCount());
	}
}
