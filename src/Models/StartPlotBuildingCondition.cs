/*
 * Mission condition whose current value is the user's start-plot count for one building
 * definition. Deserialization reads the same keys as the other BuildingCondition subclasses.
 * Description, progress text, CanProgress and GetTarget are all inherited unchanged.
 */
namespace President.Models
{
    [SubClass(ConditionType.START_PLOT_BUILDING), StaticSerializable]
    public class StartPlotBuildingCondition : BuildingCondition, IStaticSerializable
    {
        public StartPlotBuildingCondition()
        {
        }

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
            // Keys are optional; missing ones keep their defaults, and an explicit null clears the
            // reference.
            if ( dic.TryPush( __m_building ))
            {
                field_dic = dic;
                m_building = field_dic.isNull ? null : new Def<Defs.BuildingDef>.Ref(new XorInt (field_dic.intValue, ctx ));
                dic.Pop();
            }
            if ( dic.TryPush( __m_buildingParameter ))
            {
                field_dic = dic;
                m_buildingParameter = field_dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref(new XorInt (field_dic.intValue, ctx ));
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
                // The target value is stored as an XorInt built with the context, while id is
                // stored as a plain int.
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
            // Requires m_building to be set. The count comes from mission records rather than from
            // the buildings list.
            return user.missions.GetStartPlotCount(m_building.Value);
        }
    }
}
