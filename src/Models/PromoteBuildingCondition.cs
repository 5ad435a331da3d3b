/*
 * Mission condition for promoting a building, reusing BuildingCondition's fields and filters. It
 * reads the same keys as the other building conditions and describes itself with the building's
 * name. It shows no progress text and takes its current value from the user's promote-building
 * count for that building.
 */
namespace President.Models
{
    [StaticSerializable]
    [SubClass(ConditionType.PROMOTE_BUILDING)]
	public class PromoteBuildingCondition : BuildingCondition, IStaticSerializable
	{
        public PromoteBuildingCondition()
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

	    public override string GetDescription()
	    {
            var format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PROMOTE_BUILDING);
            // Reads m_building directly, so this condition is expected to carry a building id.
            return string.Format(format, m_building.Value.name);
	    }

        public override string GetProgressDescription(MissionModel mission)
        {
            // Empty text replaces the base class's progress line.
            return string.Empty;
        }

	    public override int GetCurrentValue(UserModel user)
	    {
            // The count comes from the mission records, not from the buildings list that
            // BuildingCondition reads.
            return user.missions.GetPromoteBuildingCount(m_building.Value);
	    }
	}
}
