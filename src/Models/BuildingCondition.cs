/*
 * Base condition for building-related mission goals. It holds an optional building reference, an
 * optional building parameter reference and a need-time window, and turns them into description
 * text, progress text, an icon and a target lookup. Subclasses fill the protected fields in their
 * own deserializers and may replace GetCurrentValue, GetDescription or GetTarget. CanProgress
 * filters a candidate BuildingModel by definition and need time before handing the decision to the
 * base class check.
 */
using System;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// 建物の条件。
    /// </summary>
    public class BuildingCondition : TargetUserCondtion, IPlacementCondition
    {
        /// <summary>
        /// 建築物
        /// </summary>
        public BuildingDef building { get { return m_building == null ? null : m_building.Value; } }

        /// <summary>
        /// 建物パラメータ
        /// </summary>
        public BuildingParameterDef buildingParameter { get { return m_buildingParameter == null ? null : m_buildingParameter.Value; } }

        /// <summary>
        /// 超過時間
        /// </summary>
        public TimeSpan overTime { get { return m_overTime; } }

        /// <summary>
        /// 未満時間
        /// </summary>
        public TimeSpan underTime { get { return m_underTime; } }

        /// <summary>
        /// Serialized as "buildingId". When null, CanProgress accepts any definition, and
        /// GetProgressDescription counts through GetCurrentValue instead of the completed-buildings
        /// counter.
        /// </summary>
        [Optional, SerializableField("buildingId")]
        protected Def<BuildingDef>.Ref m_building;

        [Optional, SerializableField("buildingParamId")]
        protected Def<BuildingParameterDef>.Ref m_buildingParameter;

        /// <summary>
        /// Zero, the default, turns off the lower need-time bound in CanProgress. A zero
        /// m_underTime turns off the upper bound in the same way.
        /// </summary>
        [Optional, SerializableField("overTime")]
        protected TimeSpan m_overTime = TimeSpan.Zero;

        [Optional, SerializableField("underTime")]
        protected TimeSpan m_underTime = TimeSpan.Zero;

        public BuildingCondition()
        {
        }

        /// <summary>
        /// 説明を取得する。
        /// </summary>
        /// <returns>The description.</returns>
        public override string GetDescription()
        {
            // Chooses the incrementable message when incrementable is set. The building name falls
            // back to an empty string. The target value fills the format and is also the count
            // handed to StringExtensions.AddPlural.
            return StringExtensions.AddPlural(
                string.Format(!incrementable ? GameString.GetString(Message.Common_msg.MISSION_TRIGGER_BUILDING) : GameString.GetString(Message.Common_msg.MISSION_TRIGGER_INCREMENTABLE_BUILDING), (object)(building == null ? string.Empty : building.name), (object)GetTargetValue())
                , GetTargetValue()
                , string.Empty);
        }

        /// <summary>
        /// 進捗の状態を取得する。
        /// </summary>
        public override string GetProgressDescription(MissionModel mission)
        {
            // Incrementable conditions show the mission's tracked progress against this
            // condition's value instead of a live building count.
            if (incrementable)
            {                
                var format = GameString.GetString(Message.Common_msg.MISSION_INCREMENTABLE_COUNT);
                var value = mission.GetProgress(this).value;
                return string.Format(format, value, this.value);
            }
            else
            {
                var format = GameString.GetString(Message.Common_msg.MISSION_AREA_USER_BUILDING_COUNT);
                // The non-incrementable path counts by building id when set, otherwise by the
                // condition's own current value.
                var value = m_building != null
                    ? mission.parent.user.buildings.completedBuildingsCounter.Count(m_building.Value)
                    : GetCurrentValue(mission.parent.user);

                return StringExtensions.AddPlural(
                    string.Format(format, building == null ? string.Empty : building.name, value)
                    , value
                    , string.Empty);
            }
        }

        public override SpriteRepresentation GetIcon()
        {
            return building == null ? null : building.icon;
        }

        public override int GetCurrentValue(UserModel user)
        {
            return user.buildings.completedBuildingsCounter.Count(m_building.Value);
        }

        public override bool CanProgress(object param)
        {
            var b = param as BuildingModel;
            if (b == null)
            {
                return base.CanProgress(param);
            }

            // A null building accepts any definition; otherwise the candidate's def must equal it.
            if (building != null && building != b.def)
            {
                return false;
            }
            // Need time must lie between overTime and underTime, both bounds inclusive, and a zero
            // bound is skipped. Example: overTime 10 min and underTime 1 h accept a 30 min
            // building and reject 5 min or 2 h. If overTime is larger than underTime, every
            // building fails.
            if (overTime > TimeSpan.Zero && underTime > TimeSpan.Zero)
            {
                if (b.GetNeedTime() < overTime || b.GetNeedTime() > underTime)
                {
                    return false;
                }
            }
            else if (overTime > TimeSpan.Zero)
            {
                if (b.GetNeedTime() < overTime)
                {
                    return false;
                }
            }
            else if (underTime > TimeSpan.Zero)
            {
                if (b.GetNeedTime() > underTime)
                {
                    return false;
                }
            }

            // The building checks above can only reject; a building that passes them is still
            // judged by the base class.
            return base.CanProgress(param);
        }

        public virtual BuildingModel GetTarget(UserModel user)
        {
            // The building id takes precedence over the building parameter. Among completed
            // matches, the last one in the user's building list is returned.
            if(m_building != null)
            {
                return user.buildings
                    .LastOrDefault(x => x.def == m_building.Value && x.completed);
            }
            else if(m_buildingParameter != null)
            {
                return user.buildings
                    .LastOrDefault(x => x.buildingParam == m_buildingParameter.Value && x.completed);
            }

            // どちらも null
            return null;
        }

        /// <summary>
        /// Performs no checks for this condition.
        /// </summary>
        public override void Validate()
        {
        }
    }
}
