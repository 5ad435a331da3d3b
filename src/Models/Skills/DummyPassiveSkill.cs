/*
 * Placeholder skill bound to PassiveSkillType.DUMMY: it stores a serialized parameter and returns
 * it from skillParam, adding no effect logic beyond what BuildingPassiveSkill supplies.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// ダミー
    /// </summary>
    [SubClass(PassiveSkillType.DUMMY)]
    [StaticSerializable]
    public class DummyPassiveSkill : BuildingPassiveSkill
    {
        // パッシブスキルパラメーター
        [SerializableField("skillParam", "パッシブスキルパラメーター")]
        protected BuildingPassiveSkill.SkillParam m_skillParam;

        public override BuildingPassiveSkill.SkillParam skillParam
        {
            get
            {
                return this.m_skillParam;
            }
        }
    }
}
