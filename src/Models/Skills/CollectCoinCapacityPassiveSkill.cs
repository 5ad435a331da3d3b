namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// コインデポジットを増やす/減らす/パーセント 系のスキルの共通抽象クラス
    /// </summary>
    public abstract class CollectCoinCapacityPassiveSkill : BuildingPassiveSkill
    {
        // パッシブスキルパラメーター
        [SerializableField("skillParam", "パッシブスキルパラメーター")]
        protected BuildingPassiveSkill.SkillParam m_skillParam;

        /// <summary>
        /// The up and down subclasses share the parameter and differ only by their SubClass type.
        /// </summary>
        public override BuildingPassiveSkill.SkillParam skillParam
        {
            get
            {
                return this.m_skillParam;
            }
        }
    }
}
