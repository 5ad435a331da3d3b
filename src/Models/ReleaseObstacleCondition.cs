/*
 * Mission condition for releasing obstacles, using BuildingCondition's fields with the building id
 * naming the obstacle definition. Deserialize fills those fields. The description and the count
 * come from the building id and the user's mission records. GetTarget searches the session's
 * building list rather than the user's and keeps only obstacles whose area lies inside the user's
 * buildable area.
 */
using System;
using System.Linq;

namespace President.Models
{
    /// <summary>
    /// 障害物解除条件。
    /// </summary>
    [StaticSerializable]
    [SubClass(ConditionType.RELEASE_OBSTACLE)]
    public class ReleaseObstacleCondition : BuildingCondition, IStaticSerializable
    {
        public ReleaseObstacleCondition()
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
            // Keys are optional; missing ones keep their defaults, and an explicit null clears a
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
            var format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_RELEASE_OBSTACLE);
            // Requires a building id, because m_building.Value is read directly.
            return string.Format(format, m_building.Value.name);
        }

        public override string GetProgressDescription(MissionModel mission)
        {
            // No progress text is shown for this condition.
            return string.Empty;
        }

        public override int GetCurrentValue(UserModel user)
        {
            // Counts the removals that the user's missions recorded for this definition.
            return user.missions.GetRemoveObstacleCount(m_building.Value);
        }

        public override BuildingModel GetTarget(UserModel user)
        {
            // Searches Session.current.buildings instead of the user's buildings and returns the
            // last match whose area is contained in the user's buildable area. Unlike the base
            // lookup, it does not check completion.
            return Session.current.buildings
                .LastOrDefault(x=> x.def == m_building.Value && user.buildings.buildableArea.Contains(x.GetArea()));
        }
    }
}
