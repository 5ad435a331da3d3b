/*
 * Tutorial step that ends the facade's current session when executed.
 */
namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.FINISH_SESSION)]
	[Describe("廃止予定/セッションを終了させる")]
	public class FinishSessionInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			facade.session.Finish();
		}
	}
}
