/*
 * Two steps that hide the game UI completely or restore it. They lock or unlock the game UI's
 * visibility locker through the controller's locker controllers.
 */
namespace President.Tutorial.Defs
{
	[Describe("UI/ゲームUIを完全に隠す")]
	[SubClass(TutorialInstructionType.LOCK_ALL_GAME_UI)]
	public class SetPlotGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			
			controller.lockerControllers.Lock(GameUI.Instance.visibilityLocker);
		}
	}

	[Describe("UI/ゲームUIを普通の状態に戻す")]
	[SubClass(TutorialInstructionType.UNLOCK_ALL_GAME_UI)]
	public class UnsetPlotGameUIInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.lockerControllers.Unlock(GameUI.Instance.visibilityLocker);
		}
	}
}
