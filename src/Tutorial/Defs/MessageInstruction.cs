/*
 * Shows a speaker's message and, unless dontWait is set, holds the tutorial until the player taps
 * through it. Execute locks grid and game UI input unless allowInput is set, asks the controller
 * to say the message, and keeps the controller for Wait. Wait either unlocks at once and returns
 * an empty coroutine, or returns UnlockAfter. UnlockAfter waits for taps, optionally finishes a
 * matched building, and then unlocks input.
 */
namespace President.Tutorial.Defs
{
	using System.Collections;
	using System.Linq;

	using President.Models;
	using President.Grid;
	using Tweening;

	[Describe("UI/メッセージ表示")]
	[SubClass(TutorialInstructionType.MESSAGE)]
	public class MessageInstruction : TutorialInstruction
	{
		[SerializableField("presenter", "発言者")]
		private MessagePresenter m_presenter;

		[SerializableField("msg", "メッセージキー")]
		private LangEntry.Ref m_message;

		[Optional]
		[SerializableField("dontWait", "タップを待たない")]
		private bool m_dontWait;

		[SerializableField("dismissOnCompletable", "建物完了したら進む")]
		[Optional]
		private bool m_dismissOnCompletable;

		[SerializableField("matcher")]
		[Optional]
		private BuildingMatcher m_matcher;

		[Optional]
		[SerializableField("allowInput", "ゲーム操作可能")]
		private bool m_allowInput;
		[SerializableField("isRight", "右側に表示")]
		[Optional]
		private bool m_isRight;
		[Optional]
		[SerializableField("slot")]
		private int m_slot;
		[Optional]
		[SerializableField("speak", "口パクさせる")]
		private bool m_isSpeak = true;
		[SerializableField("weight", "口パクの強さ")]
		[Optional]
		private float m_weight = 0.8f;

		/// <summary>
		/// Set in Execute. Wait and UnlockAfter use it, so Execute must run first.
		/// </summary>
		private TutorialController m_controller;

		public override void Execute(TutorialController controller)
		{
			LockInput(controller);
			controller.Say(m_presenter, m_message.id, m_dontWait, m_isRight, m_slot, m_isSpeak, m_weight);
			m_controller = controller;
		}

		public override IEnumerator Wait()
		{
			if(!m_dontWait)
			{
				return UnlockAfter();
			}
			else 
			{
				// With dontWait, the input locked in Execute is released here, because UnlockAfter
				// never runs.
				UnlockInput(m_controller);
				return DontWait();
			}
		}

		void LockInput(TutorialController controller)
		{
			if(m_allowInput)
				return;

			controller.LockGridInput();
			controller.LockGameUI();
		}

		/// <summary>
		/// Mirrors LockInput on the allowInput flag, so a step that skipped locking also skips
		/// unlocking.
		/// </summary>
		void UnlockInput(TutorialController controller)
		{
			if(m_allowInput)
				return;

			controller.UnlockGameUI();
			controller.UnlockGridInput();
		}

		IEnumerator UnlockAfter()
		{
			// With dismissOnCompletable, the matched building finishing also ends the message, in
			// a race with the player's taps.
			if(m_dismissOnCompletable)
			{
				var finished = false;
				var building = m_matcher.First(facade.currentUser.buildings);
				// A building that is already completed ends the message at once. Input is unlocked
				// here because this exit skips the final unlock.
				if(building.completed)
				{
					UnlockInput(m_controller);
					yield break;
				}
				// Same completion handler as FinishNowOrWait: completing on COMPLETABLE, and
				// flagging the end on COMPLETED.
				System.Action<Models.BuildingModel.Event> handler = (evt) =>
				{
					if(evt.type == Models.BuildingModel.EventType.COMPLETABLE)
					{
						var b = facade.buildings.First(x => m_matcher.Match(x.buildingModel));
						b.Complete();
						b.GetComponent<Grid.CompleteEffectController>().ShotComplete();
					}

					if(evt.type == Models.BuildingModel.EventType.COMPLETED)
					{
						finished = true;
					}
				};
				building.OnEvent += handler;

				var waitInst = new WaitForTouchInstruction().Wait();
				// The touch wait is advanced by hand once per tick. The loop stops on a tap or
				// when the building completes.
				while(!finished && waitInst.MoveNext())
					yield return 0;

				// If SaySkip returns true, a second touch wait runs under the same stop
				// conditions.
				if(m_controller.SaySkip())
				{
					var waitIn = new WaitForTouchInstruction().Wait();
					while(waitIn.MoveNext() && !finished)
						yield return 0;
				}

				// Removed whether the wait ended by a tap or by completion.
				building.OnEvent -= handler;
			}
			else
			{
				// Without a building condition, only taps end the message, with the same optional
				// second wait.
				var wait = new WaitForTouchInstruction().Wait();
				while(wait.MoveNext())
					yield return 0;

				if(m_controller.SaySkip())
				{
					wait = new WaitForTouchInstruction().Wait();
					while(wait.MoveNext())
						yield return 0;
				}
			}
			// Reached from both branches, except the early completed exit above.
			UnlockInput(m_controller);
		}

		IEnumerator DontWait()
		{
			yield break; 
		}
	}
}
