using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    /// <summary>
    /// Arrow on a screen element chosen by TutorialUIType.
    /// </summary>
    [Describe("矢印/UIに出す")]
    [SubClass( TutorialInstructionType.ARROW_ON_UI )]
    public class ArrowOnUIInstruction : ArrowInstruction {
        [SerializableField( "target" )]
        TutorialUIType m_target;

        public TutorialUIType target { get { return m_target; } }
    }
}
