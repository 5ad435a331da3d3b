/*
 * Execute queues a LEVEL_UP tutorial event and keeps the controller. Wait then holds until four
 * conditions are met, in order: the controller has no pending events, the app is in its in-game
 * state, the main event queue is unlocked, and no panel is showing.
 */
namespace President.Tutorial.Defs
{
	using System.Collections;
	using App;
	using Tweening;
	using President.Views;

	[SubClass(TutorialInstructionType.SHOW_LEVEL_UP_PANEL)]
	[Describe("UI/レベルアップのチェックと表示処理")]
	public class ShowLevelUpPanel : TutorialInstruction
	{
		private TutorialController m_controller;

		public override void Execute(TutorialController controller)
		{
			m_controller = controller;
			controller.AddEvent(TutorialEventType.LEVEL_UP);
		}

		public override IEnumerator Wait()
		{
			// Needs the controller saved by Execute.
			while(m_controller.HasEvent)
				yield return 0;

			while(Main.Instance.GetCurrentState<Main>() as App.MainStates.InGameState == null)
				yield return 0;

			while(Main.Instance.eventQueue.IsLocked())
				yield return 0;

			while(PanelManager.Instance.IsShowing)
				yield return 0;

			DontWait();
		}
		private IEnumerator DontWait()
		{
			yield break;
		}
	}
}
