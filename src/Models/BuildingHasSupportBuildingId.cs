/*
 * Checks whether a building is supported by another available building whose definition id is in a
 * configured list. The list is deserialized and then turned into a set of ids by the
 * deserialization callback. Both the scoring and the effect check look ids up in that set. The
 * target is fixed at 1, so one matching supporter is enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.HAS_SUPPORT_BUILDING_ID)]
	public partial class BuildingHasSupportBuildingId : TargetBuildingCondtion, IDeserializationHandler
	{
		[SerializableField("buildingIds")]
		protected List<Def<Defs.BuildingDef>.Ref> m_buildingIds;
		/// <summary>
		/// Built only in OnDeserialize, so it stays null until that callback has run; the list may
		/// hold duplicates, but the set keeps each id once.
		/// </summary>
		private HashSet<int> m_buildingIdsSet;
		
		public List<Def<Defs.BuildingDef>.Ref> buildingIds { get { return this.m_buildingIds; } }
		public HashSet<int> buildingIdsSet { get { return this.m_buildingIdsSet; } }

		/// <summary>
		/// デシリアライズ後のコールバック
		/// </summary>
		void IDeserializationHandler.OnDeserialize()
		{
			this.m_buildingIdsSet = new HashSet<int>(this.m_buildingIds.Select(x => x.id));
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
				var id = supporting.defId;
				// A supporter whose hash equals the building's own is skipped, so a building never
				// counts itself. Unavailable supporters are ignored as well.
				if(this.m_buildingIdsSet.Contains(id) && supporting.hash != model.hash && supporting.available)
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
			// Only the target's definition id is tested, not availability or whether it is the
			// same building.
			return this.buildingIdsSet.Contains(target.defId);
		}
	}
}
