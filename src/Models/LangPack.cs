using System.Collections.Generic;

namespace President.Models {
	/// <summary>
	/// The texts that a tutorial's messages name by key, shipped as a SerializableAsset.
	/// </summary>
	public class LangPack : IDeserializationHandler {
		[SerializableField("entries")]
		List<LangEntry> m_entries = new List<LangEntry>();

		Dictionary<string, LangEntry> m_index = new Dictionary<string, LangEntry>();

		public void OnDeserialize() {
			m_index.Clear();
			foreach (var entry in m_entries) {
				// A key given twice keeps its last text.
				m_index[entry.id] = entry;
			}
		}

		/// <summary>
		/// The text under the key in the current language, or null when the pack has no such key.
		/// </summary>
		public string Get(string id) {
			LangEntry entry;
			if (id == null || !m_index.TryGetValue(id, out entry)) {
				return null;
			}
			return entry.text;
		}
	}
}
