/*
 * Removes the tutorial's displayed message through the controller's ShutUp.
 */
namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.HIDE_MESSAGE)]
	[Describe("UI/メッセージを隠す")]
	public class HideMessageInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.ShutUp();
		}
	}
}
