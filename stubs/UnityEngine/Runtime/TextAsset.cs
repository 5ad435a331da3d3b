// Stand-in for Unity's TextAsset: the bytes of a shipped text or binary file.
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		public byte[] bytes { get; private set; }

		internal TextAsset(byte[] bytes) {
			this.bytes = bytes;
		}

		// The bytes read as UTF-8, without a byte-order mark.
		public string text {
			get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}
	}
}
