/*
 * Draws random rewards for a building's lottery skill in single play and in multiplayer. Both
 * requests post the reference of the parameter definition and read back a list of rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using President.Networking;
using President;
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// ランダムにアイテムを取得する実行リクエスト
	/// アクティブスキル「抽選」からの呼応
	/// </summary>
	[EntryPoint("/active-skill/get-random-item")]
	public class GetRandomItem : Api<GetRandomRewardResponse>
	{
		/// <summary>
		/// 建物パラメーターのID
		/// </summary>
		[PostParam("buildingParamId")]
		public Def<BuildingParameterDef>.Ref buildingParamId;

		public GetRandomItem (BuildingParameterDef def)
		{
			// Only the Reference of def is kept, so def must not be null.
			buildingParamId = def.Reference;
		}
	}
	
	/// <summary>
	/// ランダムにアイテムを取得する実行リクエスト
	/// アクティブスキル「抽選」からの呼応
	/// </summary>
	[EntryPoint("/active-skill-multi/get-random-item")]
	public class GetRandomItemMulti : Api<GetRandomRewardResponse>
	{
		/// <summary>
		/// 建物パラメーターのID
		/// </summary>
		[PostParam("buildingParamId")]
		public Def<BuildingParameterDef>.Ref buildingParamId;

		public GetRandomItemMulti (BuildingParameterDef def)
		{
			// Same as the single-play constructor; only the endpoint differs.
			buildingParamId = def.Reference;
		}
	}
	
	public class GetRandomRewardResponse
	{
		public GetRandomRewardResponse ()
		{
		}
	
		/// <summary>
		/// Filled from the reply's reward array.
		/// </summary>
		[SerializableField("reward")]
		public List<Reward> reward;
		
	}
}
