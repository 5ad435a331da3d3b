/*
 * Two waitable steps that poll once per tick until the grid facade's current state is a GridViewer
 * or a BuildingPlotter. Because the check uses "is", a state derived from either type also ends
 * the wait.
 */
namespace President.Tutorial.Defs
{
	using System.Collections;
	using Grid;

	[Describe("システム/GridFacadeがNormalに遷移するのを待つ")]
	[SubClass(TutorialInstructionType.WAIT_FOR_GRID_FACADE_NORMAL)]
	public class WaitForGridFacadeNormalInstruction : WaitableInstruction
	{
		public override IEnumerator Wait()
		{
			while(!(facade.GetCurrentState<GridFacade>() is GridViewer))
				yield return 0;
		}
	}

	[Describe("システム/GridFacadeがPlotに遷移するのを待つ")]
	[SubClass(TutorialInstructionType.WAIT_FOR_GRID_FACADE_PLOT)]
	public class WaitForGridFacadePlotInstruction : WaitableInstruction
	{
		public override IEnumerator Wait()
		{
			while(!(facade.GetCurrentState<GridFacade>() is BuildingPlotter))
				yield return 0;
		}
	}
}
