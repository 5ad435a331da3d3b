/*
 * Sends a CreateHunt request with argument 1. Its callback stores the returned model as the
 * current session's hunt.
 */
namespace President.Tutorial.Defs
{
	using Models;
	using Models.Apis;

	[Describe("ハント/ネコを発生させる")]
	[SubClass(TutorialInstructionType.CREATE_HUNT_CAT)]
	public class CreateHuntCatInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			new CreateHunt(1).Request((e,model) =>
			{
				Session.current.SetHunt(model);
			});
		}
	}
}
