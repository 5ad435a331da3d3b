/*
 * Mission condition met by moving buildings, optionally narrowed by building id and building type.
 * Deserialize fills the two optional references plus the inherited id, value and incrementable
 * fields. The other members rebuild a BuildingMatcher from those references and use it for the
 * display name, the user's move count and the first owned building that matches. It derives from
 * TargetUserCondtion directly, so none of BuildingCondition's time filtering applies.
 */
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// 建物移動条件。
    /// </summary>
    [StaticSerializable]
	[SubClass(ConditionType.MOVE_BUILDING)]
	public class MoveBuildingCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition
	{
        /// <summary>
        /// Optional. Together with m_buildingType, it is passed unchanged to BuildingMatcher.
        /// </summary>
        [SerializableField("buildingId"), Optional]
        protected Def<BuildingDef>.Ref m_buildingId;

        [Optional]
        [SerializableField("buildingType")]
        protected Def<BuildingTypeDef>.Ref m_buildingType;

        public MoveBuildingCondition()
        {
        }

        static DicKey __m_buildingId = new DicKey("buildingId");
        static DicKey __m_buildingType = new DicKey("buildingType");
        static DicKey __id = new DicKey("id");
        static DicKey __m_value = new DicKey("value");
        static DicKey __incrementable = new DicKey("incrementable");

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot field_dic = null;
            if ( dic.TryPush( __m_buildingId ))
            {
                field_dic = dic;
                m_buildingId =  field_dic.isNull ? null : new Def<BuildingDef>.Ref(new XorInt (field_dic.intValue, ctx ));
                dic.Pop();
            }
            if ( dic.TryPush( __m_buildingType ))
            {
                field_dic = dic;
                m_buildingType =  field_dic.isNull ? null : new Def<BuildingTypeDef>.Ref(new XorInt (field_dic.intValue, ctx ));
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

        /// <summary>
        /// Built anew on each read, so it follows the current references. BuildingMatcherState.ANY
        /// is passed as the state argument.
        /// </summary>
        protected BuildingMatcher matcher { get { return new BuildingMatcher(m_buildingId, m_buildingType, BuildingMatcherState.ANY); } }

        /// <summary>
        /// 説明を取得する。
        /// </summary>
        /// <returns>The description.</returns>
        public override string GetDescription()
        {
            var format = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_MOVE_BUILDING);
            // The matcher's name fills the message's placeholder.
            return string.Format(format, matcher.GetMatchName());
        }

        /// <summary>
        /// 現在の値を取得する。
        /// </summary>
        /// <returns>The current value.</returns>
        public override int GetCurrentValue(UserModel user)
        {
            return user.missions.GetMoveCount(matcher);
        }

        /// <summary>
        /// ターゲット建物を取得する。
        /// </summary>
        public BuildingModel GetTarget(UserModel user)
        {
            // Searches only the buildings that Own returns for this user and takes the first
            // match.
            return matcher.FirstOrDefault( user.buildings.Own(user));
        }
	}
}
