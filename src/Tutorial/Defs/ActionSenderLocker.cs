/*
 * Tutorial step that passes its configured flag to the controller's ActionSenderLocker, which
 * locks when the flag is true and unlocks when it is false.
 */
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [Describe("システム/アクションをロックまたはアンロックする")]
    [SubClass( TutorialInstructionType.ACTION_SENDER_LOCK )]
    public class ActionSenderLocker : TutorialInstruction {
        [SerializableField("isLock", "ロックする")]
        bool m_isLock;

        public override void Execute( TutorialController controller ) {
            controller.ActionSenderLocker( m_isLock );
        }
    }
}
