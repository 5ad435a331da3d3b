/*
 * Reports 1 when a user has no building left of the target definition or of any definition it
 * promotes into, and 0 while one remains, with a fixed target of 1. A missing building reference
 * makes GetCurrentValue throw.
 */
using System;
using System.Linq;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.RELEASE_BUILDING)]
	public class ReleaseBuildingCondition : BuildingCondition, IStaticSerializable
	{
		/// <summary>
		/// Optional keys, each entered with TryPush and left with Pop.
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
		/// <summary>
		/// Progress is a yes/no flag, so the target is 1.
		/// </summary>
		public override int GetTargetValue ()
		{
			return 1;
		}
		public override int GetCurrentValue (UserModel user)
		{
			if (building == null) {
				throw new InvalidOperationException ("Release mission target not Found. condtion id " + id);
			}

			// The promotion list is extended with the target itself, so the original building
			// counts as well as its promoted forms.
			var list = Defs.BuildingPromotionDef.GetAllPromoteBuilding (building);
			list.Add (building);

			// BlankBuildingModel instances and buildings marked toBePromoted are ignored. If even
			// one other match exists the result is 0, and it becomes 1 only when none remain.
			return (list.Any (b => user.buildings.Gets (b).Any (x => !((x is BlankBuildingModel)) && !x.toBePromoted))) ? 0 : 1;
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
