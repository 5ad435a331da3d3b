/*
 * Hides the tutorial finger that FocusOnFingerPoint shows.
 */
namespace President.Tutorial.Defs
{
	[Describe("カメラ/HIDE_FINGER")]
	[SubClass(TutorialInstructionType.HIDE_FINGER)]
	public class HideFingerPoint : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			controller.isFingerShow(false);
		}
	}
}
