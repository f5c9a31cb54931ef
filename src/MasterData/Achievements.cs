using System;

namespace MasterData {
	/// <summary>
	/// An achievement is reached once its kind's value reaches threshold.
	/// </summary>
	[Serializable]
	public class AchievementData {
		public string id;
		public string kind;
		public int threshold;
	}

	public static class Achievements {
		private static readonly MasterDataTable<AchievementData> m_Table = new MasterDataTable<AchievementData>("Achievements");

		public static AchievementData[] GetsByKind(string kind) {
			return m_Table.FindAll(row => row.kind == kind);
		}
	}
}
