/*
 * Ends the tutorial when the configured building cannot be bought. If the user's buyable count is
 * zero or less, it clears the tutorial and finishes every scene the user is executing.
 */
namespace President.Tutorial.Defs
{
	using System.Collections;
	using President.Models;
	using President.Models.Defs;
	using System.Linq;

	[Describe("システム/特定の建物が購入できなかったらチュートリアルを終了させる")]
	[SubClass(TutorialInstructionType.SKIP_TUTORIAL_SOLDOUT_TARGET_BUILDING)]
	public class SkipTutorialSoldoutTargetBuildingInstruction : TutorialInstruction
	{
		[SerializableField("buildingId")]
		int m_id;
		
		public override void Execute(TutorialController controller)
		{
			var def = Def<BuildingDef>.Get(m_id);
			var user = Session.current.user;
			var num = user.GetBuyableNum(def, Session.current);
			if(num <= 0)
			{
				TutorialController.Instance.ClearTutorial();

				// ToList copies the scene list first, so removing ids from executingScenes inside
				// the loop does not disturb the enumeration.
				foreach(var x in user.executingScenes.Select(x => Def<SceneDef>.Get(x)).ToList())
				{
					user.executingScenes.Remove(x.id);
					user.SceneFinish(x);
					user.Emit(UserModel.EventType.FINISH_SCENE, x);
				}
			}
		}

		public override IEnumerator Wait()
		{
			// Wait lasts a single tick.
			yield return 0;
		}
	}
}
