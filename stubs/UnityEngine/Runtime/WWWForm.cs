// Stand-in for Unity's WWWForm: form fields encoded as application/x-www-form-urlencoded.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine {
	public class WWWForm {
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		// The fields as name=value pairs joined by '&', each part URL-encoded in UTF-8.
		public byte[] data {
			get {
				var sb = new StringBuilder();
				foreach (var pair in m_fields) {
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
