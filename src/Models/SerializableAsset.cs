using System.Collections.Generic;
using UnityEngine;

namespace President.Models {
	/// <summary>
	/// Data shipped as a text asset under Resources, read once per name with the game's JSON
	/// serializer.
	/// </summary>
	public class SerializableAsset<T> where T : class {
		static Dictionary<string, T> s_cache = new Dictionary<string, T>();

		/// <summary>
		/// Null when no asset has the name, as Resources gives for a missing one.
		/// </summary>
		public static T Get(string name) {
			T value;
			if (s_cache.TryGetValue(name, out value)) {
				return value;
			}
			var asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
			if (asset == null) {
				return null;
			}
			value = Serializer.jsonSerializer.Deserialize<T>(asset.text);
			Resources.UnloadAsset(asset);
			s_cache[name] = value;
			return value;
		}

		/// <summary>
		/// An asset named in data, written as its name; it is read when value is first asked for.
		/// </summary>
		public class Ref : IObjSerializable, IObjDeserializable {
			string m_name;

			public T value { get { return Get(m_name); } }

			public object Serialize(SerializationContext ctx) {
				return m_name;
			}

			public void Deserialize(SerializationContext ctx, IDeserializationRoot o) {
				m_name = o.stringValue;
			}
		}
	}
}
