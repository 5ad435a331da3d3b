/*
 * Returns the game to single play. It unlocks the ActionSender, asks Main to start single play
 * with the follow-up instruction asset, and keeps the coroutine alive until Main reaches
 * InGameState.
 */
using System.Collections;
using President.App;
using President.App.MainStates;
using President.Models;
using President.Views;
using PlayerPrefs = President.PlayerPrefs;
namespace President.Tutorial.Defs {
    [Describe("廃止予定/シングルプレイに戻る")]
    [SubClass(TutorialInstructionType.SINGLE_LOGIN)]
    public class SingleLoginInstruction : TutorialInstruction {
        [SerializableField("nextInstructions")]
        private President.Models.SerializableAsset<Instructions>.Ref m_nextInstructions;
        public SingleLoginInstruction() {
        }
        public override void Execute(TutorialController controller) {
            controller.StartCoroutine(Process(controller));
        }
        IEnumerator Process(TutorialController controller) {
            // ロックを解除しとく
            if (SingletonBehaviour<ActionSender>.Instance.IsLocked()) {
                SingletonBehaviour<ActionSender>.Instance.Unlock();
            }
            SingletonBehaviour<Main>.Instance.SinglePlayStart(nextInstructions: m_nextInstructions);
            // The coroutine runs on the controller and finishes only once Main is in game.
            yield return SingletonBehaviour<Main>.Instance.WaitForState<InGameState>();
        }
    }
}
