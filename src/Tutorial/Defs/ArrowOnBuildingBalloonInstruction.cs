/*
 * Arrow instruction aimed at a building's balloon; BuildingBalloonReceipter accepts this type and
 * passes its building model to this matcher.
 */
using President.Models;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [SubClass( TutorialInstructionType.ARROW_ON_BUILDING_BALLOON )]
    [Describe( "矢印/フィールド上の建物のバルーンに出す" )]
    public class ArrowOnBuildingBalloonInstruction : ArrowInstruction {
        [SerializableField( "matcher" )]
        BuildingMatcher m_matcher;

        public BuildingMatcher matcher { get { return m_matcher; } }
    }
}
