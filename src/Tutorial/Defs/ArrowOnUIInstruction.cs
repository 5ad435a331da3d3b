using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    /// <summary>
    /// Arrow on a screen element chosen by SpotlightUIType.
    /// </summary>
    [Describe("矢印/UIに出す")]
    [SubClass( TutorialInstructionType.ARROW_ON_UI )]
    public class ArrowOnUIInstruction : ArrowInstruction {
        [SerializableField( "target" )]
        SpotlightUIType m_target;

        public SpotlightUIType target { get { return m_target; } }
    }
}
