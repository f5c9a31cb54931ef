using System;

namespace MasterData {
	/// <summary>
	/// One NPC of a wave; wave_order runs 1..N within the wave.
	/// </summary>
	[Serializable]
	public class StageWaveDetailData {
		public int id;
		public int stage_wave_id;
		public int wave_order;
		public int npc_id;
	}

	public static class StageWaveDetails {
		private static readonly MasterDataTable<StageWaveDetailData> m_Table = new MasterDataTable<StageWaveDetailData>("StageWaveDetails");

		public static StageWaveDetailData[] GetsByStageWaveId(int stageWaveId) {
			return m_Table.FindAll(row => row.stage_wave_id == stageWaveId);
		}
	}
}
