/*
 * Counts a user's buildings of one definition that are not connected to a road, and supplies its
 * own description text. Unlike the connected variant, completion is not checked, and the progress
 * text is left empty.
 */
using System;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.NOT_CONNECTED_TO_ROAD_BUILDING)]
	public class IsNotConnectToRoadBuildingCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Optional keys: a missing one keeps the field's current value, and a null reference entry
		/// clears it.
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
		public override int GetCurrentValue (UserModel user)
		{
			// Completion is not tested, so an unfinished, unconnected building counts too.
			return user.buildings.Gets(m_building.Value).Count (x => !x.isConnectedToRoad);
		}

		/// <summary>
		/// Looks up the localized message and fills its format placeholder with the building's
		/// name.
		/// </summary>
		public override string GetDescription()
		{
			var result = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_NOT_CONNECTED_TO_ROAD_BUILDING);
			return string.Format(result, building.name);
		}

		/// <summary>
		/// Returns an empty string, so this condition produces no progress text.
		/// </summary>
		public override string GetProgressDescription (MissionModel mission)
		{
			return string.Empty;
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
