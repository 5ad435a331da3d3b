/*
 * Switches the grid facade into its normal state by calling StartNormal.
 */
namespace President.Tutorial.Defs
{
	[Describe("システム/GridFacadeをNormalに遷移させる")]
	[SubClass(TutorialInstructionType.GRID_FACADE_NORMAL)]
	public class GridFacadeNormalInstruction : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			facade.StartNormal();
		}
	}
}
