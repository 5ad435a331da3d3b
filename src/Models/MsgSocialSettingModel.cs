/*
 * Adds visitor models read from the "visitors" key to the shared server settings. The getter
 * returns the stored list as is, including null.
 */
namespace President.Models {
	using UnityEngine;
	using System.Collections.Generic;
	using President;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// サーバのエンドポイントとネットワーク設定
	/// </summary>
	public class MsgSocialSettingModel : MsgSettingModel {
		[TemporaryOptional]
		[SerializableField("visitors")]
		private List<VisitorModel> m_visitors;

		public List<VisitorModel> visitors {
			get {
				return m_visitors;
			}
		}
	}
}
