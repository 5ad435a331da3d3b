/*
 * Arrow instruction aimed at a field building chosen by passive skill type instead of a matcher,
 * with the skill exposed read-only.
 */
using President.Models;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [Describe( "矢印/フィールド上の特定のスキルを持つ建物に出す" )]
    [SubClass( TutorialInstructionType.ARROW_ON_SKILL_BUILDING )]
    public class ArrowOnSkillBuildingInstruction : ArrowInstruction {
        [SerializableField( "skill" )]
        PassiveSkillType m_skill;

        public PassiveSkillType skill { get { return m_skill; } }
    }
}
