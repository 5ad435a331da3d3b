namespace President.Models {
	/// <summary>
	/// One text of a LangPack: its key and the text in every language.
	/// </summary>
	public class LangEntry {
		[SerializableField("id")]
		string m_id;

		[SerializableField("text")]
		TranslateModel m_text;

		public string id { get { return m_id; } }

		/// <summary>
		/// The text in the current language (English when that one is empty).
		/// </summary>
		public string text { get { return m_text.Value; } }

		/// <summary>
		/// An entry named in data, written as its key; the controller running the instructions
		/// looks the key up in their LangPack.
		/// </summary>
		public class Ref : IObjSerializable, IObjDeserializable {
			string m_id;

			public string id { get { return m_id; } }

			public object Serialize(SerializationContext ctx) {
				return m_id;
			}

			public void Deserialize(SerializationContext ctx, IDeserializationRoot o) {
				m_id = o.stringValue;
			}
		}
	}
}
