using UnityEngine;
using System;
using President.Models.Defs;

namespace President.Models {
	/// <summary>
	/// 季節系建物モデル
	/// </summary>
	public class ReservedStorageBuildingModel : StorageBuildingModel {

		/// <summary>
		/// モデルからの反映開始時間
		/// </summary>
		[SerializableField("displayedAt")]
		protected DateTime m_displayedAt;

		public ReservedStorageBuildingModel() { }

		/// <summary>
		/// Leaving out displayedAt gives default(DateTime), so the building can be shown at once.
		/// </summary>
		public ReservedStorageBuildingModel(BuildingParameterDef def, int num, [System.Runtime.InteropServices.Optional]DateTime displayedAt) : base(def, num) {
			this.m_displayedAt = displayedAt;
		}

		/// <summary>
		/// 反映開始時間を取得する
		/// </summary>
		/// <value>The displayed at.</value>
		public DateTime displayedAt { get { return m_displayedAt; } }

		/// <summary>
		/// モデルが反映可能か
		/// </summary>
		/// <value><c>true</c> if is displayable; otherwise, <c>false</c>.</value>
		public bool displayable { get { return this.displayedAt <= TimeProvider.time; } }

	}
}
