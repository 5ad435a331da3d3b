/*
 * Two steps that lock or unlock one game UI element. They pass the serialized behaviour target to
 * the controller's LockGameUIElement or UnlockGameUIElement.
 */
namespace President.Tutorial.Defs
{
	[Describe("UI/ゲームUIの特定の要素をロックする")]
	[SubClass(TutorialInstructionType.LOCK_GAME_UI_ELEMENT)]
	public class LockGameUIElementInstruction : TutorialInstruction
	{
		/// <summary>
		/// Chooses which game UI element the controller locks.
		/// </summary>
		[SerializableField("target")]
		private GameUIElement.Behaviour m_target;

		public override void Execute(TutorialController controller)
		{
			controller.LockGameUIElement(m_target);
		}
	}

	[Describe("UI/ゲームUIの特定の要素をアンロックする")]
	[SubClass(TutorialInstructionType.UNLOCK_GAME_UI_ELEMENT)]
	public class UnlockGameUIElementInstruction : TutorialInstruction
	{
		[SerializableField("target")]
		private GameUIElement.Behaviour m_target;

		public override void Execute(TutorialController controller)
		{
			controller.UnlockGameUIElement(m_target);
		}
	}
}
