/*
 * Requests for the fishing cycle at one building: start, collect the reward, and two ways to speed
 * up a running session, with gold or with time-saving items. Each constructor copies the building
 * ID and fishing ID from a FishingModel into XorInt fields. Start also posts the fishing duration,
 * the gold boost posts the gold amount and the item boost posts the item list. Start and the item
 * boost read a FishingResponseModel, collect reads a FishingRewardResponseModel, and the gold
 * boost reads no body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// 釣りをする
	/// </summary>
	[EntryPoint("/fishing/start")]
	public class FishingStart : Api<FishingResponseModel>
	{
		//建物のID
		[PostParam("buildingId")]
		protected XorInt m_buidlingId;
		
		//釣り竿のID
		[PostParam("fishingId")]
		protected XorInt m_fishId;
		
		//釣りのタイム
		[PostParam("fishingTime")]
		protected TimeSpan m_fishingTime;

		public FishingStart(FishingModel fish)
		{
			m_buidlingId = fish.building.id;
			m_fishId = fish.fishing.id;
			// Taken as a TimeSpan from the model's fishing entry.
			m_fishingTime = fish.fishing.fishingTime;
		}
	}

	/// <summary>
	/// 釣りをして報酬を貰います
	/// </summary>
	[EntryPoint("/fishing/complete")]
	public class FishingCollect : Api<FishingRewardResponseModel>
	{
		[PostParam("buildingId")]
		protected XorInt m_buidlingId;
	
		[PostParam("fishingId")]
		protected XorInt m_fishId;

		public FishingCollect(FishingModel model)
		{
			m_buidlingId = model.building.id;
			m_fishId = model.fishing.id;
		}
    }

	/// <summary>
	/// 釣りをしている最中にゴールドを使って速くします
	/// </summary>
	[EntryPoint("/fishing/boost-with-gold")]
	public class FishingBoost : Api<None>
	{
		[PostParam("buildingId")]
		protected XorInt m_buidlingId;
	
		[PostParam("fishingId")]
		protected XorInt m_fishId;
	
		[PostParam("gold")]
		protected XorInt m_needGold;

		public FishingBoost(FishingModel model, int needGold)
		{
			m_buidlingId = model.building.id;
			m_needGold = needGold;
			m_fishId = model.fishing.id;
		}
    }

	/// <summary>
	/// 釣りをしている最中に時短アイテムを使って速くします
	/// </summary>
	[EntryPoint("/fishing/boost-with-ticket")]
	public class FishingFaster : Api<FishingResponseModel>
	{
		[PostParam("buildingId")]
		protected XorInt m_buidlingId;
	
		[PostParam("fishingId")]
		protected XorInt m_fishId;
	
		[PostParam("items")]
		protected List<ItemModel> m_tickets;

		public FishingFaster(FishingModel model, List<ItemModel> tickets)
		{
			m_buidlingId = model.building.id;
			m_tickets = tickets;
			m_fishId = model.fishing.id;
		}
    }
}
