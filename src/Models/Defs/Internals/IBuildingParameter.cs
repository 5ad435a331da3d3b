/*
 * Declares read-only figures for one building level. These cover the footprint and effect range as
 * Vector2 values, coin costs and prices, electricity and water needs and outputs, people, and
 * ScalableTimeSpan durations, and the interface extends IHasBuildingDef.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models.Defs.Internals {
	public interface IBuildingParameter : IHasBuildingDef {
		BuildingDef building {get;}
		Vector2 shape {get;}
		int cost {get;}
		int coin {get;}
		List<Reward> convertItems { get; }
		int buyoutCoin {get;}
		PriceModel buyoutPrice {get;}
		int needElectricity {get;}
		int needWater {get;}
		int electricity {get;}
		int water {get;}
		ScalableTimeSpan needTime {get;}
		Vector2 effectRange {get;}
		int peopleCapacity {get;}
		int people {get;}
		ScalableTimeSpan increaseTime {get;}
		double increaseCoin {get;}
		BuyoutRateDef buyoutRates {get;}
		ScalableTimeSpan buyoutTime {get;}
		/// <summary>
		/// IBuildingBaseParameter also declares this member, so one public int property on a class
		/// implementing both interfaces satisfies both.
		/// </summary>
		int productItemNum {get;}
		int level {get;}
		PriceModel levelUpPrice {get;}
	}
}
