/*
 * Counts a user's completed buildings of one definition that are connected to a road, as mission
 * progress. Deserialize loads the inherited fields from keyed entries, and GetCurrentValue then
 * resolves m_building.
 */
using System;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.CONNECTED_TO_ROAD_BUILDING)]
	public class IsConnectToRoadBuildingCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Each block pushes into one key, reads it from dic, then pops; a block whose key is
		/// absent is skipped.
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
			// Unfinished buildings are excluded even when linked to a road. Two connected finished
			// buildings plus one connected incomplete building give 2.
			return user.buildings.Gets(m_building.Value).Count(x => x.completed && x.isConnectedToRoad);
		}

		/// <summary>
		/// Shared entry names; changing a string means data stored under the old name is skipped.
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
