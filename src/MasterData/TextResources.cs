/*
 * Looks up display text by key in the TextResources master table.
 */
using System;

namespace MasterData {
	[Serializable]
	public class TextResourceData {
		public string key;
		public string text;
	}

	public static class TextResources {
		private static readonly MasterDataTable<TextResourceData> m_Table = new MasterDataTable<TextResourceData>("TextResources");

		public static string GetByKey(string key) {
			// A key with no row leaves Find with null, so reading text throws
			// NullReferenceException.
			return m_Table.Find(row => row.key == key).text;
		}
	}
}
