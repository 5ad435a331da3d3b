/*
 * Building mission condition registered for ConditionType.BUILDING. It reads its fields from
 * serialized data and counts how many of the user's buildings of one definition are in use. All
 * other behaviour, including CanProgress and GetDescription, comes from BuildingCondition.
 */
using System.Linq;
namespace President.Models
{
    [StaticSerializable]
    [SubClass(ConditionType.BUILDING)]
    public class FindBuildingCondition : BuildingCondition, IStaticSerializable
    {
        public FindBuildingCondition()
        {
        }

        /// <summary>
        /// Key names match the SerializableField names on the inherited fields.
        /// </summary>
        static DicKey __m_building = new DicKey("buildingId");
        static DicKey __m_buildingParameter = new DicKey("buildingParamId");
        static DicKey __m_overTime = new DicKey("overTime");
        static DicKey __m_underTime = new DicKey("underTime");
        static DicKey __id = new DicKey("id");
        static DicKey __m_value = new DicKey("value");
        static DicKey __incrementable = new DicKey("incrementable");

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot field_dic = null;
            // Every key is optional. A missing key leaves the field at its default, and an
            // explicit null clears a reference.
            if ( dic.TryPush( __m_building ))
            {
                field_dic = dic;
                m_building =  field_dic.isNull ? null : new Def<Defs.BuildingDef>.Ref(new XorInt (field_dic.intValue, ctx ));
                dic.Pop();
            }
            if ( dic.TryPush( __m_buildingParameter ))
            {
                field_dic = dic;
                m_buildingParameter =  field_dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref(new XorInt (field_dic.intValue, ctx ));
                dic.Pop();
            }
            if ( dic.TryPush( __m_overTime ))
            {
                field_dic = dic;
                m_overTime = ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), field_dic);
                dic.Pop();
            }
            if ( dic.TryPush( __m_underTime ))
            {
                field_dic = dic;
                m_underTime = ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), field_dic);
                dic.Pop();
            }
            if ( dic.TryPush( __id ))
            {
                field_dic = dic;
                id = field_dic.intValue;
                dic.Pop();
            }
            if ( dic.TryPush( __m_value ))
            {
                field_dic = dic;
                m_value = new XorInt (field_dic.intValue, ctx );
                dic.Pop();
            }
            if ( dic.TryPush( __incrementable ))
            {
                field_dic = dic;
                incrementable = field_dic.boolValue;
                dic.Pop();
            }
        }

        public override int GetCurrentValue(UserModel user)
        {
            var res = user.buildings.Gets(m_building.Value);
            // Unlike the base class's counter-based count, this counts only buildings that are
            // completed, not marked toBePromoted, and available. Example: three completed copies
            // with one marked toBePromoted give 2.
            return res.Count(x => x.completed && !x.toBePromoted && x.available);
        }
    }
}
