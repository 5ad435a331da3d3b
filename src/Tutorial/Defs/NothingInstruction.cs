/*
 * An instruction registered as NOTHING whose Execute runs no code.
 */
using UnityEngine;
using President.Models;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.NOTHING)]
    [Describe("何もしない")]
    public class NothingInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller){}
    }
}
