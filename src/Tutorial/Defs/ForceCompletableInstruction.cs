/*
 * Three system steps that force a building model into a state. Each takes the first of the current
 * user's building models that its serialized matcher accepts. It then forces that model to be
 * completable, collectable or buyout-completable.
 */
namespace President.Tutorial.Defs
{
	using Models;

	[SubClass(TutorialInstructionType.FORCE_COMPLETABLE)]
	[Describe("システム/強制建設完了")]
	public class ForceCompletableInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;

		public override void Execute(TutorialController controller)
		{
			// The target is looked up among the user's building models, not the grid objects.
			var model = m_matcher.First(facade.currentUser.buildings);
			model.ForceCompletable();
		}
	}

	[SubClass(TutorialInstructionType.FORCE_COLLECTABLE)]
	[Describe("システム/強制回収可能")]
	public class ForceCollectableInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		
		public override void Execute(TutorialController controller)
		{
			// Same lookup as the completable step; only the forced state differs.
			var model = m_matcher.First(facade.currentUser.buildings);
			model.ForceCollectable();
		}
	}

	[SubClass(TutorialInstructionType.FORCE_BUYOUT_COMPLETABLE)]
	[Describe("システム/強制売却完了")]
	public class ForceBuyoutCompletableInstruction : TutorialInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;
		
		public override void Execute(TutorialController controller)
		{
			var model = m_matcher.First(facade.currentUser.buildings);
			model.ForceBuyoutCompletable();
		}
	}
}
