/*
 * Two steps that lock or unlock input to the game UI. Both pass the same PanelBase.GlobalLock
 * object to the controller's locker controllers, so the two steps act on one lock.
 */
namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.LOCK_GAME_UI_INPUT)]
	[Describe("UI/ゲームUIへの入力をロックする")]
	public class LockGameUIInputInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.lockerControllers.Lock(PanelBase.GlobalLock);
		}
	}

	[SubClass(TutorialInstructionType.UNLOCK_GAME_UI_INPUT)]
	[Describe("UI/ゲームUIへの入力をアンロックする")]
	public class UnlockGameUIInputInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.lockerControllers.Unlock(PanelBase.GlobalLock);
		}
	}
}
