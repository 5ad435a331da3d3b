/*
 * Tutorial step that asks the controller to clear arrows through ClearArrow, the counterpart of
 * the instructions that call GenerateArrow.
 */
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [Describe("矢印/全部消す")]
    [SubClass( TutorialInstructionType.CLEAR_ARROWS )]
    public class ClearArrowsInstruction : TutorialInstruction {
        public override void Execute ( TutorialController controller ) {
            controller.ClearArrow();
        }
    }
}
