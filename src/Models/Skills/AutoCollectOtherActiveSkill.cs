/*
 * Active skill that passes the invoking building straight to the user's AutoCollectOtherSkill. It
 * has no target check and no not-invokable alert of its own. Its serialized parameter holds a
 * scalable time span, which nothing in this class reads.
 */
using UnityEngine;
using President.Models.Defs;using President.Models.Skills;

namespace President.Models.Skills
{
    [StaticSerializable]
    [SubClass(SkillType.AUTO_COLLECT_OTHER)]
    public class AutoCollectOtherActiveSkill : BuildingActiveSkill
    {
        public class BuildingsSkillParam
        {
            [SerializableField("time", "時短時間")]
            protected ScalableTimeSpan m_time;
            public ScalableTimeSpan time { get { return m_time; } }
        }

        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;
        public BuildingsSkillParam skillParam { get { return m_skillParam; } }

        public override string GetDescription()
        {
            return string.Format(this.descDef.description);
        }

        public override void Invoke(UserModel user, BuildingModel building)
        {
            user.AutoCollectOtherSkill(building);
        }
    }
}
