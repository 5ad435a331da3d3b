/*
 * Fallback for the NONE skill type, used for unsupported skills: it reports a version-error
 * message as its description and has no parameter.
 */
namespace President.Models.Skills
{
    using President.Models;
    using President.Models.Defs;

    /// <summary>
    /// 未対応のスキル（バージョンエラー表示用）
    /// </summary>
    [StaticSerializable]
    [SubClass(PassiveSkillType.NONE)]
    public class NonePassiveSkill : BuildingPassiveSkill, IHasDescriptionAttribute
    {
        /// <summary>
        /// 説明（共通言語）
        /// </summary>
        public string description
        {
            get
            {
                // Fetched through GameString on every read rather than cached.
                return GameString.GetString(Message.Common_msg.VERSION_ERROR_ACTIVE_SKILL);
            }
        }

        public override BuildingPassiveSkill.SkillParam skillParam
        {
            get
            {
                // No parameter exists, so callers reading skillParam on this type get null.
                return null;
            }
        }
    }
}
