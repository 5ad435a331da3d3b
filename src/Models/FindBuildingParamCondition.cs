/*
 * Counts a user's buildings that carry a given building parameter and are completed, not marked
 * toBePromoted and supplied with enough resources. The target building is found through the
 * parameter definition, not through m_building, so GetCurrentValue needs only the buildingParamId
 * entry to have been loaded.
 */
using System;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.BUILDING_PARAM)]
	public class FindBuildingParamCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Entries are optional and read one at a time; after TryPush, dic holds the entry, and Pop
		/// restores the parent.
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
			// All four tests must hold. Of three buildings with the parameter, where one is still
			// incomplete and one lacks resources, the value is 1.
			return user.buildings.Gets(m_buildingParameter.Value.building).Count(x => x.buildingParam == m_buildingParameter.Value && x.completed && !x.toBePromoted && x.hasEnoughResource);
		}

		/// <summary>
		/// buildingParamId feeds m_buildingParameter, the only field this condition's progress
		/// uses.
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
