using SocketIOClient;
using SocketIOClient.Messages;
using Json = System.Collections.Generic.Dictionary<string, object>;
using Newtonsoft.Json;

namespace President.Tutorial.Defs {
    /// <summary>
    /// Removes every arrow on screen.
    /// </summary>
    [Describe("矢印/全部消す")]
    [SubClass( TutorialInstructionType.CLEAR_ARROWS )]
    public class ClearArrowsInstruction : TutorialInstruction {
        public override void Execute ( TutorialController controller ) {
            controller.ClearArrow();
        }
    }
}
