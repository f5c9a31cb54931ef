/*
 * Lookups in the Gimics master table: Get returns the first row with the id, or null.
 */
using System;

namespace MasterData {
	[Serializable]
	public class GimicData {
		public int id;
		public string name;
		public int price;
	}

	public static class Gimics {
		private static readonly MasterDataTable<GimicData> m_Table = new MasterDataTable<GimicData>("Gimics");

		public static GimicData Get(int id) {
			return m_Table.Find(row => row.id == id);
		}

		public static GimicData[] ToArray() {
			// Clone copies the array but not the rows, so reordering the result leaves the table
			// alone while edits to a row reach it.
			return (GimicData[])m_Table.Rows.Clone();
		}
	}
}
