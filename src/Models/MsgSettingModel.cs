namespace President.Models {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using President;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// サーバのエンドポイントとネットワーク設定
	/// </summary>
	public class MsgSettingModel : IHasMultiPlaySetting {
		/// <summary>
		/// ソーシャルサーバのURL
		/// </summary>
		[SerializableField("urls", "接続するNodeServerのurllist")]
		protected List<string> m_hosts;
		/// <summary>
		/// ソーシャルサーバのトークン
		/// </summary>
		[SerializableField("token", "token")]
		protected string m_token;

		/// <summary>
		/// ソーシャルサーバのURL
		/// </summary>
		public List<string> hosts {
			get {
				return m_hosts;
			}
		}

		/// <summary>
		/// ソーシャルサーバのURL
		/// </summary>
		public string host {
			get {
				// First throws when the list is empty.
				return m_hosts.First();
			}
		}

		/// <summary>
		/// ホストの取得
		/// </summary>
		/// <param name="retryCount"></param>
		/// <returns></returns>
		public string GetHost(int retryCount)
		{
			// Rotates through hosts by retry count, e.g. 3 hosts and retry 4 give index 1. The
			// count must be non-negative and the list non-empty.
			return m_hosts[retryCount % m_hosts.Count];
		}

		/// <summary>
		/// ソーシャルサーバのトークン
		/// </summary>
		public string token {
			get {
				return m_token;
			}
		}
	}
}
