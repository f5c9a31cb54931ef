using System;

namespace MasterData {
	[Serializable]
	public class GameDefineData {
		public string key;
		public int value;
	}

	public static class GameDefines {
		private static readonly MasterDataTable<GameDefineData> m_Table = new MasterDataTable<GameDefineData>("GameDefines");

		public static int GetByKey(string key) {
			return m_Table.Find(row => row.key == key).value;
		}
	}
}
