/*
 * Arrow instruction aimed at a building on the field, exposing a building matcher that selects the
 * target; it keeps the inherited Execute, so running it calls GenerateArrow.
 */
using President.Models;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [SubClass( TutorialInstructionType.ARROW_ON_BUILDING )]
    [Describe( "矢印/フィールド上の建物に出す" )]
    public class ArrowOnBuildingInstruction : ArrowInstruction {
        [SerializableField( "matcher" )]
        BuildingMatcher m_matcher;

        public BuildingMatcher matcher { get { return m_matcher; } }
    }
}
