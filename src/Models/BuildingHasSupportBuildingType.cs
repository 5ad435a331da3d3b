/*
 * Checks whether a building is supported by another available building whose building type is in a
 * configured list. The deserialization callback turns the list into a set of type ids, and both
 * the scoring and the effect check look types up in that set. The target is fixed at 1, so one
 * matching supporter is enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	[SubClass(ConditionType.HAS_SUPPORT_BUILDING_TYPE)]
	[StaticSerializable]
	public partial class BuildingHasSupportBuildingType : TargetBuildingCondtion, IDeserializationHandler
	{
		[SerializableField("buildingTypes")]
		protected List<Def<Defs.BuildingTypeDef>.Ref> m_buildingTypes;

		/// <summary>
		/// Filled only by OnDeserialize and null before it; holds type ids, not building definition
		/// ids.
		/// </summary>
		private HashSet<int> m_buildingTypeIdsSet;
		
		public List<Def<Defs.BuildingTypeDef>.Ref> buildingTypes { get { return this.m_buildingTypes; } }
		public HashSet<int> buildingTypeIdsSet { get { return this.m_buildingTypeIdsSet; } }

		/// <summary>
		/// デシリアライズ後のコールバック
		/// </summary>
		void IDeserializationHandler.OnDeserialize()
		{
			this.m_buildingTypeIdsSet = new HashSet<int>(this.m_buildingTypes.Select(x => x.id));
		}
		
		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{
			return string.Format(
				GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE), 
				this.GetTargetValue()
			);
		}
		
		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			return 1;
		}

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(BuildingModel model)
		{
			foreach(var supporting in model.supportings)
			{
				var type = supporting.def.typeId;
				// The building itself, matched by hash, and unavailable supporters never count,
				// even when their type matches.
				if(this.m_buildingTypeIdsSet.Contains(type) && supporting.hash != model.hash && supporting.available)
				{
					return 1;
				}
			}
				  
			return 0; 
		}
		
		/// <summary>
		/// 基地効果が効果を及ぼし得る場合に true を返す(UIは止まるのでコストは高くても良い)
		/// </summary>
		public override bool IsEffected(BuildingModel self, BuildingModel target)
		{
			// Only the target's type is tested here, with no availability or self check.
			return this.buildingTypeIdsSet.Contains(target.def.typeId);
		}
	}
}
