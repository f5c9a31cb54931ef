/*
 * Reads the StageWaves master table; GetsByStageId returns every wave row of a stage in file
 * order, or an empty array.
 */
using System;

namespace MasterData {
	[Serializable]
	public class StageWaveData {
		public int id;
		public int stage_id;
		public int wave_num;
		public int npc_count;
	}

	public static class StageWaves {
		private static readonly MasterDataTable<StageWaveData> m_Table = new MasterDataTable<StageWaveData>("StageWaves");

		public static StageWaveData[] GetsByStageId(int stageId) {
			return m_Table.FindAll(row => row.stage_id == stageId);
		}
	}
}
