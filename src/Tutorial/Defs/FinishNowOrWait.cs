/*
 * Waitable step that blocks until a matched building is completed. The building is finished
 * automatically as soon as it becomes completable.
 */
namespace President.Tutorial.Defs
{
	using System.Collections;
	using System.Linq;
	using Grid;
	using Models;

	[Describe("時短させるか、完成までまつか")]
	[SubClass(TutorialInstructionType.FINISH_NOW_OR_WAIT)]
	public class FinishNowOrWait : WaitableInstruction
	{
		[SerializableField("matcher")]
		private BuildingMatcher m_matcher;

		public override IEnumerator Wait()
		{
			var finished = false;
			var building = m_matcher.First(facade.currentUser.buildings);
			// A building that is already completed ends the wait at once, and no handler is
			// attached.
			if(building.completed)
				yield break;
			// On COMPLETABLE, the matching grid object is completed and its effect is played. The
			// later COMPLETED event sets the flag that ends the loop.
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
			while(!finished)
			{
				yield return 0;
			}
			// The handler stays attached for the whole wait and is removed only after completion.
			building.OnEvent -= handler;
		}
	}
}
