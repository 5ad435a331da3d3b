/*
 * A pair of camera steps. They set or clear the selected flag on the first grid building whose
 * model the configured matcher accepts.
 */
namespace President.Tutorial.Defs
{
	using System.Linq;
	using Grid;
	using Models;

	[Describe("カメラ/FOCUS_EFFECT_BUILDING")]
	[SubClass(TutorialInstructionType.FOCUS_EFFECT_BUILDING)]
	public class FocusEffectBuilding : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;

		public override void Execute(TutorialController controller)
		{
			// LINQ First throws when nothing matches, so the matched building must already be on
			// the grid.
			var b = Grid.GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			b.selected = true;
		}
	}

	[Describe("カメラ/END_FOCUS_EFFECT")]
	[SubClass(TutorialInstructionType.END_FOCUS_EFFECT)]
	public class EndFocusEffect : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		
		public override void Execute(TutorialController controller)
		{
			var b = Grid.GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			b.selected = false;
		}
	}
}
