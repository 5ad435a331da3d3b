namespace President.Models {
	using UnityEngine;
	using President;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// サーバのエンドポイントとネットワーク設定
	/// </summary>
	public class MsgAttackSettingModel : MsgSettingModel {
	}
}
