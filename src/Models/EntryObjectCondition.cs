/*
 * Reports 1 when some building of the target definition lies in the given user's buildable area,
 * else 0. The buildings are taken from the current session rather than from that user. Deserialize
 * must run first so the inherited fields are set.
 */
using System;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.ENTRY_OBJECT)]
	public class EntryObjectCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Missing keys leave fields unchanged; null reference entries give null references.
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
			// The list comes from Session.current while the area comes from user, so the two can
			// refer to different models. The extra def == building test keeps only exact matches
			// of the definition among what Gets returns.
			return(Session.current.buildings.Gets(building).Any(x => x.def == building && user.buildings.buildableArea.Contains(x.GetArea())) ? 1 : 0);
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
