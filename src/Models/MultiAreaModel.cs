namespace President.Models {
	using UnityEngine;
	using System.Collections.Generic;
	using President;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// マルチエリアの ActinoModel
	/// </summary>
	public class MultiAreaModel {
		[SerializableField("id")]
		private XorInt m_id;

		/// <summary>
		/// ルームのユーザー一覧
		/// </summary>
		[SerializableField("users", "ルームのユーザー一覧")]
		private List<UserModel> m_users;

		public MultiAreaModel()
		{
		}

		/// <summary>
		/// マルチエリアID
		/// </summary>
		public int multiAreaId {
			get {
				// The stored XorInt converts to int on each read.
				return m_id;
			}
		}

		/// <summary>
		/// ルームのユーザー一覧
		/// </summary>
		public List<UserModel> users {
			get {
				// Returned as stored, so callers see the same list.
				return m_users;
			}
		}
	}

	/// <summary>
	/// マルチアクションの ActinoModel
	/// </summary>
	public class MultiAreaListModel {
		/// <summary>
		/// エリア
		/// </summary>
		[SerializableField("multiAreas")]
		private List<MultiAreaModel> m_areas;

		public MultiAreaListModel()
		{
		}

		public List<MultiAreaModel> areas {
			get {
				// Returned as stored, so callers see the same list.
				return m_areas;
			}
		}
	}
}
