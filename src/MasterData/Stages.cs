using System;

namespace MasterData {
	[Serializable]
	public class StageData {
		public int id;
		public int map_id;
		public int start_jewel;
	}

	/// <summary>
	/// Stages 1..N and the tutorial stage 9001, so Count() - 1 is the last normal stage id.
	/// </summary>
	public static class Stages {
		private static readonly MasterDataTable<StageData> m_Table = new MasterDataTable<StageData>("Stages");

		public static StageData Get(int id) {
			return m_Table.Find(row => row.id == id);
		}

		public static int Count() {
			return m_Table.Rows.Length;
		}
	}
}
