/*
 * Reports how many uncompleted buildings of one definition a user has, as a mission condition's
 * progress. Its loading code matches the other building conditions; only GetCurrentValue differs,
 * and it reads m_building after Deserialize has set it.
 */
using System;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.CREATE_BUILDING)]
	public class CreateBuildingCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Fields are read in key order, each guarded by TryPush. A null entry sets a reference
		/// field to null; otherwise the integer is passed with ctx to XorInt before being wrapped
		/// in a Ref.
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
			// Uses the uncompleted-buildings counter rather than the completed one, so with three
			// such buildings the value is 3.
			return user.buildings.uncompletedBuildingsCounter.Count(m_building.Value);
		}

		/// <summary>
		/// Static keys built once per class and reused for every load.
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
