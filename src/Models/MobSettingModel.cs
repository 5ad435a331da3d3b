namespace President.Models {
	using UnityEngine;
	using President;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// 全体設定
	/// </summary>
	public class MobSettingModel {
		/// <summary>
		/// 選択率
		/// </summary>
		[SerializableField("rate", "この設定が反映されるWeight")]
		[TemporaryOptional]
		protected XorInt m_rate;
		/// <summary>
		/// 挙動
		/// </summary>
		[SerializableField("action", "モブの動き")]
		protected MobActionType m_action;

		/// <summary>
		/// 選択率
		/// </summary>
		public int rate {
			// Weight for choosing this setting, converted from the stored XorInt on each read.
			get {
				return (int)m_rate;
			}
		}

		/// <summary>
		/// 行動
		/// </summary>
		public MobActionType action {
			get {
				return m_action;
			}
		}
	}
}
