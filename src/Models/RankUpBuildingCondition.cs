/*
 * Reports 1 once a user owns a building that the target building can be promoted into, and 0
 * before that, with a fixed target of 1. The description picks its message by whether the target
 * is a starter building. GetCurrentValue throws when the building reference is missing, so
 * Deserialize must have supplied it.
 */
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.UPGRADE_BUILDING)]
	public class RankUpBuildingCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Every key is optional; the pushed entry is read from dic, and Pop returns to the parent
		/// level.
		/// </summary>
		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			if (dic.TryPush (__m_building)) {
				var _sj_temp = dic;
				m_building = _sj_temp.isNull ? null : new Def<President.Models.Defs.BuildingDef>.Ref (new XorInt (_sj_temp.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_buildingParameter)) {
				var _sj_temp = dic;
				m_buildingParameter = _sj_temp.isNull ? null : new Def<President.Models.Defs.BuildingParameterDef>.Ref (new XorInt (_sj_temp.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_overTime)) {
				var _sj_temp = dic;
				m_overTime = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(System.TimeSpan), _sj_temp);
				dic.Pop ();
			}
			if (dic.TryPush (__m_underTime)) {
				var _sj_temp = dic;
				m_underTime = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(System.TimeSpan), _sj_temp);
				dic.Pop ();
			}
			if (dic.TryPush (__id)) {
				var _sj_temp = dic;
				id = _sj_temp.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				var _sj_temp = dic;
				m_value = new XorInt (_sj_temp.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				var _sj_temp = dic;
				incrementable = _sj_temp.boolValue;
				dic.Pop ();
			}
		}
		public override string GetDescription()
		{
			// A starter building gets the upgrade message and any other gets the promotion
			// message; both are filled with the building's name.
			var result = GameString.GetString(building.IsStarter() ? Message.Common_msg.MISSION_UPGRADE_BUILDING_CONDITION_DESCRIPTION : Message.Common_msg.MISSION_UPGRADE_BUILDING_PROMOTION_CONDITION_DESCRIPTION);
			return string.Format(result, building.name);
		}

		/// <summary>
		/// Fixed at 1 because progress here is a yes/no flag.
		/// </summary>
		public override int GetTargetValue ()
		{
			return 1;
		}
		public override int GetCurrentValue (UserModel user)
		{
			if (building == null) {
				throw new InvalidOperationException ("Upgrade mission target not Found. condtion id " + id);
			}

			// For each promoted definition, checks the user's owned buildings for one with that
			// exact def that is not itself marked toBePromoted; the first match returns 1.
			if (Defs.BuildingPromotionDef.GetAllPromoteBuilding (building).Any (pb => user.buildings.Own (user).Any (x => x.def == pb && !x.toBePromoted))) {
				return 1;
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Entry names read by Deserialize.
		/// </summary>
		static DicKey __m_building = new DicKey ("buildingId");
		static DicKey __m_buildingParameter = new DicKey ("buildingParamId");
		static DicKey __m_overTime = new DicKey ("overTime");
		static DicKey __m_underTime = new DicKey ("underTime");
		static DicKey __id = new DicKey ("id");
		static DicKey __m_value = new DicKey ("value");
		static DicKey __incrementable = new DicKey ("incrementable");
	}
}
