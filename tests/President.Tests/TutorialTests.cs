/*
 * Runs the tutorial steps from GameData through a TutorialController and checks that each
 * instruction waits for the previous one to end. The first step pays coins at once, and the
 * controller keeps processing until a building is finished.
 */
using System.Linq;
using President.Models;
using President.Tutorial;
using Xunit;

namespace President.Tests {
	public class TutorialTests {
		[Fact]
		public void TutorialRunsItsInstructionsInOrderEachAfterThePreviousHasEnded() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				GameWorld.AddGrid(session);
				var controller = GameWorld.Add<TutorialController>();
				bool? suspended = null;

				controller.ExecuteTutorial(Serializer.jsonSerializer.Deserialize<Instructions>(GameData.TutorialSteps), null, x => suspended = x);
				// Ten frames are enough for the first instruction to add its 10 coins: 1100.
				UnityEngine.EngineLoop.Run(10);
				Assert.Equal(1100, user.coin);
				Assert.True(controller.processing);

				// Moves the world clock on before finishing shop-b, which lets the waiting
				// instruction go on.
				world.Advance(50);
				var shop = session.buildings.First(x => x.hash == "shop-b");
				user.Execute(new FinishBuildingAction(shop));
				GameWorld.RunUntil(() => !controller.processing);
				Assert.Equal(1110, user.coin);
				// The callback reports false, so the tutorial ended without being suspended.
				Assert.False(suspended);
			}
		}
	}
}
