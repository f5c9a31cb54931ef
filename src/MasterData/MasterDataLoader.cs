using System;
using UnityEngine;

namespace MasterData {
	/// <summary>
	/// A table file's shape: {"rows":[...]}, since JsonUtility cannot read a top-level array.
	/// </summary>
	[Serializable]
	public class MasterDataRows<T> {
		public T[] rows;
	}

	/// <summary>
	/// Reads the rows of Resources/MasterData/&lt;name&gt; once, on first use.
	/// </summary>
	public class MasterDataTable<T> {
		private readonly Lazy<T[]> m_Rows;

		public MasterDataTable(string name) {
			m_Rows = new Lazy<T[]>(() => {
				TextAsset asset = Resources.Load<TextAsset>("MasterData/" + name);
				return JsonUtility.FromJson<MasterDataRows<T>>(asset.text).rows;
			});
		}

		public T[] Rows {
			get { return m_Rows.Value; }
		}

		public T Find(Predicate<T> match) {
			return Array.Find(Rows, match);
		}

		public T[] FindAll(Predicate<T> match) {
			return Array.FindAll(Rows, match);
		}
	}
}
