/*
 * Posts a list of building hashes and reads back the deck cost capacity, together with the
 * buildings in the opponent's area and the player's stock buildings. The response models expose
 * their deserialized fields through read-only properties. FieldBuildingModel also resolves its
 * building reference to a BuildingDef and combines it with its level to look up parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Networking;
using President;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// プレイヤーと対戦相手のの現在の場所にある建物情報取得
	/// </summary>
	[EntryPoint("/user-matchings/stock-capacity")]
	public class DeckCostLimit : Api<DeckCostLimitModel>
	{
		/// <summary>
		/// 現在の建物情報
		/// </summary>
		[PostParam("buildingHashes")]
		public List<string> m_hashList;

		public DeckCostLimit()
		{
		
		}
	}

	public class DeckCostLimitModel
	{
		/// <summary>
		/// デッキのコスト
		/// </summary>
		[SerializableField("capacity")]
		int m_deckCostLimit;
	
		public int deckCostLimit {
			get {
				return m_deckCostLimit;
			}
		}

		/// <summary>
		/// 相手のフィールド建物一覧
		/// </summary>
		[SerializableField("otherAreaBuildings")]
		StorageBuildings m_otherAreaBuildings;
	
		public StorageBuildings otherAreaBuildings {
			get {
				return m_otherAreaBuildings;
			}
		}
	
		/// <summary>
		/// プレイヤーのフィールド建物一覧
		/// </summary>
		[SerializableField("stockBuildings")]
		List<FieldBuildingModel> m_stockBuildings;
	
		public List<FieldBuildingModel> stockBuildings {
			get {
				return m_stockBuildings;
			}
		}
	}

	public class FieldBuildingModel
	{
		/// <summary>
		/// 建物の位置を示すハッシュ
		/// </summary>
		[SerializableField("hash")]
		private string m_hash;

		public string hash {
			get {
				return m_hash;
			}
		}
	
		[SerializableField("buildingId")]
		private Def<BuildingDef>.Ref m_buildingId;
	
		public BuildingDef building {
			get {
				// Resolved through the Ref on every read; the result is not cached here.
				return m_buildingId.Value;
			}
		}
	
		/// <summary>
		/// レベル
		/// </summary>
		[SerializableField("level")]
		private int m_level;
	
		public int level {
			get {
				return m_level;
			}
		}
	
		/// <summary>
		/// パラメーター
		/// </summary>
		public BuildingParameterDef param {
			get {
				// Looked up again on every access from the current building and level; for a
				// level-3 building it returns whatever BuildingParameterDef.Get gives for that
				// building and 3.
				return BuildingParameterDef.Get (building, level);
			}
		}
	}
}
