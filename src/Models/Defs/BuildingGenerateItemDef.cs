/*
 * Describes an item that a building produces on its own over time, loads that definition from a
 * serialized dictionary, and adds extension methods that turn a building's elapsed production time
 * into an item count. Lookups go through BuildingGenerateItemDef.Get, which queries the
 * building-parameter indexer. The extensions take the first match as the building's generator.
 * Progress is elapsed time divided by the definition's time, capped at one cycle, then scaled by
 * the building's GetGenerateItemCount. GetAmountOfChangeItem separately totals flat and percentage
 * adjustments from passive skills, supporters and area skills into a bonus on a base item count.
 */
using President.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Object = UnityEngine.Object;

namespace President.Models.Defs
{
	/// <summary>
	/// One row of definition data: the Serialize target fields are filled only by Deserialize
	/// below, and the properties are read-only views over them.
	/// </summary>
	[StaticSerializable, Describe("勝手に生産が始まる資産アイテム")]
	public class BuildingGenerateItemDef : Def<BuildingGenerateItemDef>, IStaticSerializable, IBelongsToBuildingParameter
	{
		#region Serialize target
		[SerializableField("buildingParamId")]
		protected Def<BuildingParameterDef>.Ref m_building;

		[SerializableField("itemId")]
		protected Def<ItemDef>.Ref m_item;

		[SerializableField("time")]
		protected ScalableTimeSpan m_time;

		/// <summary>
		/// Marked NotEmpty and read with Push rather than TryPush in Deserialize, so the count key
		/// must be present in the data.
		/// </summary>
		[SerializableField("count"), NotEmpty]
		protected XorInt m_count;

		/// <summary>
		/// When the bonusId key is absent this stays null, and bonusItem then returns null instead
		/// of resolving a reference.
		/// </summary>
		[Optional, SerializableField("bonusId")]
		protected Def<ItemDef>.Ref m_bonusItem;

		/// <summary>
		/// Keeps this initializer of 0 when the rate key is absent from the data.
		/// </summary>
		[Optional, SerializableField("rate")]
		protected XorFloat m_rate = 0;

		/// <summary> 生産時再生SE名 </summary>
		[SerializableField("soundName"), TemporaryOptional]
		protected TranslateModel m_soundName;

		/// <summary> <see cref="m_item"/>の種類の内開発済みの種類数 </summary>
		[SerializableField("maxDp"), TemporaryOptional]
		protected XorInt m_developmentPoint;
		#endregion

		#region Accessible property
		/// <summary>
		/// Explicit interface member that returns the same definition as the public building
		/// property.
		/// </summary>
		BuildingParameterDef IBelongsToBuildingParameter.buildingParam { get { return building; } }
		public BuildingParameterDef building { get { return m_building.Value; } }
		public ItemDef item { get { return m_item.Value; } }
		public ScalableTimeSpan time { get { return m_time; } }
		public int count { get { return m_count; } }
		/// <summary>
		/// Unlike the building and item properties, this one checks for a null reference, because
		/// bonusId is optional.
		/// </summary>
		public ItemDef bonusItem { get { return m_bonusItem == null ? null : m_bonusItem.Value; } }
		public float rate { get { return m_rate; } }
		public string soundName { get { return m_soundName; } }
		public int developmentPoint { get { return m_developmentPoint; } }
		#endregion


		#region Other static method
		/// <summary>
		/// Returns every definition indexed under the given parameter row; the extension methods
		/// below use only the first one the indexer yields.
		/// </summary>
		public static IEnumerable<BuildingGenerateItemDef> Get(BuildingParameterDef building)
		{
			return Def<BuildingGenerateItemDef>.Indexer<BuildingParameterIndexer>().Get<BuildingGenerateItemDef>(building);
		}
		#endregion


		#region Implements of IStaticSerializable
		/// <summary>
		/// Each key is entered with Push or TryPush and left with Pop before the next key, so reads
		/// stay at this row's level. Required keys use Push; optional keys use TryPush, and when
		/// they are absent the field keeps its initializer. Integer values are wrapped in XorInt
		/// together with ctx.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot tmpDic = null;

			tmpDic = dic.Push(KEY_m_building);
			// A null node gives a null reference rather than a reference built from an id.
			m_building = (tmpDic.isNull ? null : new Def<BuildingParameterDef>.Ref(new XorInt(tmpDic.intValue, ctx)));
			dic.Pop();

			tmpDic = dic.Push(KEY_m_item);
			m_item = (tmpDic.isNull ? null : new Def<ItemDef>.Ref(new XorInt(tmpDic.intValue, ctx)));
			dic.Pop();

			tmpDic = dic.Push(KEY_m_time);
			m_time = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tmpDic);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_count);
			m_count = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			if (dic.TryPush(KEY_m_bonusItem))
			{
				// TryPush returns only a bool, so dic itself, now positioned at the key, serves as
				// the node.
				tmpDic = dic;
				m_bonusItem = (tmpDic.isNull ? null : new Def<ItemDef>.Ref(new XorInt(tmpDic.intValue, ctx)));
				dic.Pop();
			}

			if (dic.TryPush(KEY_m_rate))
			{
				tmpDic = dic;
				m_rate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), tmpDic);
				dic.Pop();
			}

			if (dic.TryPush(KEY_m_soundName))
			{
				tmpDic = dic;
				m_soundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), tmpDic);
				dic.Pop();
			}

			if (dic.TryPush(KEY_m_developmentPoint))
			{
				tmpDic = dic;
				m_developmentPoint = new XorInt(tmpDic.intValue, ctx);
				dic.Pop();
			}

			// id and v fill the base Def fields; id is required, while v is read only when
			// present.
			tmpDic = dic.Push(KEY_m_id);
			m_id = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();
			if (dic.TryPush(KEY_m_compatibleVersion))
			{
				tmpDic = dic;
				m_compatibleVersion = new XorInt(tmpDic.intValue, ctx);
				dic.Pop();
			}
		}
		#endregion


		#region Implements of IValidatable etc
		public override void Validate()
		{
			base.Validate();

			foreach (var item in ConstantsDef.Instance.atomicItems)
			{
				if (this.id == item.id)
				{
				}
			}
		}
		#endregion


		#region Private/Protected member

		/// <summary>
		/// These key strings repeat the SerializableField names above; Deserialize reads only
		/// these, so both must change together.
		/// </summary>
		private static DicKey KEY_m_building = new DicKey("buildingParamId");
		private static DicKey KEY_m_item = new DicKey("itemId");
		private static DicKey KEY_m_time = new DicKey("time");
		private static DicKey KEY_m_count = new DicKey("count");
		private static DicKey KEY_m_bonusItem = new DicKey("bonusId");
		private static DicKey KEY_m_rate = new DicKey("rate");
		private static DicKey KEY_m_soundName = new DicKey("soundName");
		private static DicKey KEY_m_developmentPoint = new DicKey("maxDp");
		private static DicKey KEY_m_id = new DicKey("id");
		private static DicKey KEY_m_compatibleVersion = new DicKey("v");
		#endregion

	}

	/// <summary>
	/// Extensions for anything exposing a building parameter; every helper here takes the first
	/// generate definition, so a building acts as having at most one generator.
	/// </summary>
	public static class BuildingGenerateItemExtension
	{
		public static BuildingGenerateItemDef GetGenerateItem(this IHasBuildingParameter building)
		{
			// Returns null when the building's parameter has no generate definition.
			return GetGenerateItems(building).FirstOrDefault();
		}

		public static IEnumerable<BuildingGenerateItemDef> GetGenerateItems(this IHasBuildingParameter building)
		{
			return BuildingGenerateItemDef.Get(building.buildingParam);
		}

		public static bool HasGenerateItem(this IHasBuildingParameter building)
		{
			return GetGenerateItems(building).Any();
		}

		/// <summary>
		/// Fraction of one production cycle completed, capped at 1: 30 minutes elapsed on a 2-hour
		/// cycle gives 0.25, and 3 hours gives 1. Returns 0 without a generator.
		/// </summary>
		public static float GetRateOfGenerateItem(this BuildingModel model)
		{
			var gen = GetGenerateItems(model).FirstOrDefault();
			if (gen == null) return 0;

			// The ticks are divided as double; long division would truncate every partial cycle to
			// 0.
			return Mathf.Min(1f, (float)(model.timeElapsedForProduce.Ticks / (double)gen.time.Ticks));
		}

		/// <summary>
		/// 生産済みの残り時間と生産済みのアイテム数を返す
		/// </summary>
		public static CTuple<TimeSpan, int> GetConclusiveItemCount(this BuildingModel building)
		{
			// Example: cycle 60 minutes, GetGenerateItemCount 4, 40 minutes elapsed. num = floor(4
			// × 40/60) = 2, and time = 40 − (60/4) × 2 = 10 minutes, the progress toward the third
			// item. At 70 minutes elapsed, num is 4 and time is 60 − 60 = 0.
			var generateItem = GetGenerateItems(building).FirstOrDefault();
			var num = GetNumOfCollectableGenerateItem(building);
			// Clamps a negative count to 0 for the returned value, while the time calculation
			// below uses num as computed.
			var ans = Mathf.Max(0, num);
			if (generateItem == null)
				return new CTuple<TimeSpan, int>(TimeSpan.Zero, 0);
			// The elapsed time is capped at one cycle. The per-item duration is long division of
			// ticks, so it is truncated to whole ticks before being multiplied by num.
			TimeSpan time = TimeSpan.FromTicks(Math.Min(building.timeElapsedForProduce.Ticks, generateItem.time.Ticks)) - TimeSpan.FromTicks(generateItem.time.Ticks / building.GetGenerateItemCount() * num);
			return new CTuple<TimeSpan, int>(time, ans);
		}

		/// <summary>
		/// Items finished in the current cycle, floor(count × progress): a count of 4 at progress
		/// 0.6 gives 2. Progress is capped at 1, so at most count items are reported.
		/// </summary>
		public static int GetNumOfCollectableGenerateItem(this BuildingModel model)
		{
			var gen = GetGenerateItems(model).FirstOrDefault();
			if (gen == null) return 0;

			float rate = Mathf.Min(1f, (float)(model.timeElapsedForProduce.TotalMilliseconds / gen.time.TotalMilliseconds));
			return (int)Mathf.Floor(model.GetGenerateItemCount() * rate);
		}

		/// <summary>
		/// Uses a supplied total time with no one-cycle cap, so three cycles' worth yields three
		/// times the count. The result is then limited to the user's remaining inventory room, and
		/// it is negative if that room is negative.
		/// </summary>
		public static int GetNumOfCollectableGenerateItemOffline(this BuildingModel model, TimeSpan totalTime, UserModel user)
		{
			var gen = GetGenerateItems(model).FirstOrDefault();
			if (gen == null) return 0;

			float rate = (float)(totalTime.TotalMilliseconds / gen.time.TotalMilliseconds);
			// A flag on the produced item selects between the dedicated capacity and count pair
			// and the general capacity with GetCount.
			if (GetGenerateItem(model).item.isAttacker)
				return Mathf.Min((int)Mathf.Floor(model.GetGenerateItemCount() * rate), user.items.capacityForAttacker - user.items.GetAttackerCount());
			else
				return Mathf.Min((int)Mathf.Floor(model.GetGenerateItemCount() * rate), user.items.capacity - user.items.GetCount());
		}



		/// <summary>
		/// Returns the change to add to baseItemNum, not the new total. Flat changes collect in ans
		/// and percentage points collect in item_rate; the percentage is applied once at the end.
		/// Example: base 20, a +10 percent skill, a +2 count skill and a supporter adding 5 percent
		/// give ans 2, item_rate 15, and a result of 2 + round(20 × 15 / 100) = 5.
		/// </summary>
		public static int GetAmountOfChangeItem(this BuildingModel building, int baseItemNum)
		{
			int ans = 0;
			float item_rate = 0f;
			var list = building.availablePassiveSkills;

			
			// A null passive-skill list is skipped, and skill identifiers not listed in the switch
			// contribute nothing.
			if (null != list)
			{
				foreach (var skill in list)
				{
					switch (skill.descDef.identifier)
					{
						case PassiveSkillType.COLLECT_ITEM_PERSENT_UP:
							item_rate += skill.skillParam.value;
							break;
						case PassiveSkillType.COLLECT_ITEM_PERSENT_DOWN:
							item_rate -= skill.skillParam.value;
							break;
						case PassiveSkillType.COLLECT_ITEM_COUNT_UP:
							ans += (int)skill.skillParam.value;
							break;
						case PassiveSkillType.COLLECT_ITEM_COUNT_DOWN:
							ans -= (int)skill.skillParam.value;
							break;
					}
				}

			}


			// Supporter effects are added only when VersionContext.IsCompatibleWith(105) holds;
			// otherwise only the skill sources count.
			if(VersionContext.IsCompatibleWith(105))
			{
				var supporterList = building.supporters;
				foreach (var sp in supporterList)
				{
					int targetNum;
					int targetRate;
					sp.GetIncreaseItemEffectedValue(building, out targetRate, out targetNum);
					ans += targetNum;
					item_rate += targetRate;
				}
			}


			// Area skills come from every building in the current session: each available
			// building's area passive skills are applied when IsEffect reports that they reach
			// this building.
			var buildings = Session.current.buildings.areaItemEffectivePassiveSkills.GetAll();
			foreach (var skill in buildings.Available().SelectMany(x => x.availablePassiveSkills.OfType<Skills.AreaItemEffectivePassiveSkill>()).Where(x => x.IsEffect(building)))
			{
				ans += skill.GetItemValue();
				item_rate += skill.GetItemRate();
			}

		


			// Mathf.RoundToInt rounds halves to the even integer, so a base of 10 at 25 percent
			// adds round(2.5) = 2.
			return ans + Mathf.RoundToInt(baseItemNum * item_rate / 100f);
		}


	}





}
