using System;
using System.Linq;
using UnityEngine;
using President.Models.Defs;
using President.Models.Defs.Internals;

namespace President.Models
{
	/// <summary>
	/// Figures of a building read from its parameter row. A placed BuildingModel answers with its
	/// own figures, which include its passive skills.
	/// </summary>
	public static class IHasBuildingParameterExtensions
	{
		static IBuildingParameter Param(IHasBuildingParameter building)
		{
			return building.buildingParam;
		}

		public static int GetLevel(this IHasBuildingParameter building)
		{
			return building.buildingParam.level;
		}

		public static int GetMaxLevel(this IHasBuildingParameter building)
		{
			return BuildingParameterDef.GetLast(building.buildingParam.building).level;
		}

		#region shape and range

		/// <summary>
		/// Width and depth before rotation.
		/// </summary>
		public static Vector2 GetRawShape(this IHasBuildingParameter building)
		{
			return Param(building).shape;
		}

		/// <summary>
		/// A rotated building swaps width and depth.
		/// </summary>
		public static Vector2 GetShape(this IHasBuildingParameter building, bool rotation)
		{
			var shape = building.GetRawShape();
			return rotation ? new Vector2(shape.y, shape.x) : shape;
		}

		public static Vector2 GetRotatedShape(this IHasBuildingParameter building, bool rotation)
		{
			return building.GetShape(rotation);
		}

		/// <summary>
		/// Cells the effect reaches beyond the footprint on each side.
		/// </summary>
		public static Vector2 GetEffectRange(this IHasBuildingParameter building)
		{
			return Param(building).effectRange;
		}

		#endregion

		#region build

		public static ScalableTimeSpan GetNeedTime(this IHasBuildingParameter building)
		{
			return Param(building).needTime;
		}

		/// <summary>
		/// A building with no build time is finished as soon as it is placed.
		/// </summary>
		public static bool CanCompleteAutomatically(this IHasBuildingParameter building)
		{
			return (TimeSpan)building.GetNeedTime() <= TimeSpan.Zero;
		}

		/// <summary>
		/// Coins of the row: the sale price of a placed building and the store price of a new one.
		/// </summary>
		public static int GetCoin(this IHasBuildingParameter building)
		{
			return Param(building).coin;
		}

		#endregion

		#region people and resources

		public static int GetPeople(this IHasBuildingParameter building)
		{
			return Param(building).people;
		}

		public static int GetPeopleCapacity(this IHasBuildingParameter building)
		{
			return Param(building).peopleCapacity;
		}

		public static int GetElectricity(this IHasBuildingParameter building)
		{
			var model = building as BuildingModel;
			return model != null ? model.GetElectricity() : Param(building).electricity;
		}

		public static int GetWater(this IHasBuildingParameter building)
		{
			var model = building as BuildingModel;
			return model != null ? model.GetWater() : Param(building).water;
		}

		public static int GetNeedElectricity(this IHasBuildingParameter building)
		{
			return Param(building).needElectricity;
		}

		public static int GetNeedWater(this IHasBuildingParameter building)
		{
			return Param(building).needWater;
		}

		/// <summary>
		/// Electricity supplied minus electricity used.
		/// </summary>
		public static int GetDiffElectricity(this IHasBuildingParameter building)
		{
			return building.GetElectricity() - building.GetNeedElectricity();
		}

		public static int GetDiffWater(this IHasBuildingParameter building)
		{
			return building.GetWater() - building.GetNeedWater();
		}

		public static bool IsPeopleSupplier(this IHasBuildingParameter building)
		{
			return building.GetPeopleCapacity() > 0;
		}

		public static bool IsCoinSupplier(this IHasBuildingParameter building)
		{
			return Param(building).increaseCoin > 0;
		}

		/// <summary>
		/// A placed building earns coins while it works; a row earns them when it earns any.
		/// </summary>
		public static bool CanProduceCoin(this IHasBuildingParameter building)
		{
			var model = building as BuildingModel;
			return model != null ? model.CanProduceCoin() : building.IsCoinSupplier();
		}

		public static bool IsElectricitySupplier(this IHasBuildingParameter building)
		{
			return Param(building).electricity > 0;
		}

		public static bool IsWaterSupplier(this IHasBuildingParameter building)
		{
			return Param(building).water > 0;
		}

		public static bool IsProductSupplier(this IHasBuildingParameter building)
		{
			return BuildingProductItemExtension.HasProductItem(building);
		}

		#endregion

		#region coins and items

		/// <summary>
		/// The most coins the building holds before they must be collected.
		/// </summary>
		public static double GetIncreaseCoin(this IHasBuildingParameter building)
		{
			var model = building as BuildingModel;
			return model != null ? model.GetIncreaseCoin() : Param(building).increaseCoin;
		}

		/// <summary>
		/// The time the building takes to fill up with coins.
		/// </summary>
		public static TimeSpan GetIncreaseTime(this IHasBuildingParameter building)
		{
			var model = building as BuildingModel;
			return model != null ? model.GetIncreaseTime() : (TimeSpan)Param(building).increaseTime;
		}

		public static double GetIncreaseCoinPerMin(this IHasBuildingParameter building)
		{
			var minutes = building.GetIncreaseTime().TotalMinutes;
			return minutes > 0 ? building.GetIncreaseCoin() / minutes : 0;
		}

		/// <summary>
		/// Coins an attacker takes from the full building.
		/// </summary>
		public static int GetCollectableCoinsByAttack(this IHasBuildingParameter building)
		{
			if (!building.IsCoinSupplier()) {
				return 0;
			}
			return (int)(building.GetIncreaseCoin() * ConstantsDef.Instance.collectableCoinRateFromCommerce);
		}

		/// <summary>
		/// The generated item an attacker takes from the building, one full batch; null for a
		/// building that generates nothing.
		/// </summary>
		public static ItemReward GetCollectableItem(this IHasBuildingParameter building)
		{
			var generate = building.GetGenerateItem();
			if (generate == null) {
				return null;
			}
			return new ItemReward(generate.item, generate.count);
		}

		#endregion
	}
}
