/*
 * Shared base for the item-collection passive skills: it stores the serialized skill parameter and
 * returns it from skillParam, so subclasses like CollectItemCountUpPassiveSkill carry only
 * attributes.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// アイテム獲得系のスキル共通抽象クラス
    /// </summary>
    public abstract class CollectItemPassiveSkill : BuildingPassiveSkill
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
