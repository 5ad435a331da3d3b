/*
 * Two steps that set or remove a filter on the GUI event queue, using this instruction's
 * permissionLevel.
 */
namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.STOP_LEVEL_UP)]
	[Describe("UI/GUIEventQueueをロック")]
	public class StopLevelUpInstructions : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			GUIEventQueue.Instance.SetFilter(permissionLevel);
		}
	}

	[Describe("UI/GUIEventQueueをアンロック")]
	[SubClass(TutorialInstructionType.OPEN_LEVEL_UP)]
	public class OpenLevelUpInstructions : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			GUIEventQueue.Instance.RemoveFilter(permissionLevel);
		}
	}
}
