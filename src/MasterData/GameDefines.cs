/*
 * Looks up integer settings by key in the GameDefines master table, which is read once on first
 * use.
 */
using System;

namespace MasterData {
	[Serializable]
	public class GameDefineData {
		public string key;
		public int value;
	}

	public static class GameDefines {
		private static readonly MasterDataTable<GameDefineData> m_Table = new MasterDataTable<GameDefineData>("GameDefines");

		/// <summary>
		/// 0 for a key that is not defined
		/// </summary>
		public static int GetByKey(string key) {
			GameDefineData data = m_Table.Find(row => row.key == key);
			// A missing key and a key whose value is 0 both return 0.
			return data == null ? 0 : data.value;
		}
	}
}
