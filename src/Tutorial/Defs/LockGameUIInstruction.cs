/*
 * Two steps that lock or unlock the game UI through the controller's LockGameUI and UnlockGameUI.
 * They take no configuration.
 */
namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.LOCK_GAME_UI)]
	[Describe("UI/ゲームUIをロックする")]
	public class LockGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.LockGameUI();
		}
	}

	[Describe("UI/ゲームUIをアンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_GAME_UI)]
	public class UnlockGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.UnlockGameUI();
		}
	}
}
