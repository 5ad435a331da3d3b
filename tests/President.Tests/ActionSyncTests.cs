/*
 * Tests how player actions are batched and sent. The first test packs two collect actions into one
 * combined action inside an ActionListModel, builds the request for the session's area, and reads
 * the posted data back to see what would go out. The second test queues collects through the
 * ActionSender singleton, steps the world until the sender is idle, and checks how one failed send
 * is reported and applied to every queued action. Each test builds its own GameWorld in a using
 * block.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis;
using Xunit;

namespace President.Tests {
	public class ActionSyncTests {
		[Fact]
		public void CollectionsArePackedIntoOneListForTheEndpointOfTheSession() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				var http = GameWorld.AddNetwork();
				var shops = session.buildings.ToList();
				var first = new CollectAction(user, shops[0]);
				var second = new CollectAction(user, shops[1]);

				var list = new ActionListModel(first);
				// Both checks must pass for the second collect. Pack then leaves the list holding
				// a single CombinedAction, which keeps the two originals in the order they were
				// added.
				Assert.True(list.IsPackable(second, false) && list.IsForcePackable(second));
				var combined = list.Pack(second, false);
				Assert.Equal(new PresidentAction[] { combined }, list.actions);
				Assert.Equal(new PresidentAction[] { first, second }, combined.actions);

				// The player's own city posts its actions to the single play endpoint.
				var api = http.GenSendAction(list, session.multiAreaId);
				Assert.IsType<ExecuteAction>(api);
				// Only the end of the path is checked, so the host part does not affect the test.
				Assert.EndsWith(".game.example/ajax/single-plays/execute", api.GetURL());
				// The posted "data" value is serialized and read back as an ActionListModel, so
				// the assertions below check what the request carries rather than the objects in
				// memory.
				var posted = Serializer.Deserialize<ActionListModel>(Serializer.Serialize(api.GetPostParams()["data"]));
				var sent = Assert.IsType<CombinedAction>(Assert.Single(posted.actions));
				Assert.Equal(new[] { first.hash, second.hash }, sent.actions.Select(x => x.hash));
				// Each packed collect keeps its own coin amount, 25 for the first shop and 0 for
				// the second, so packing neither sums nor drops them.
				Assert.Equal(new[] { 25, 0 }, sent.actions.Cast<CollectAction>().Select(x => x.coin));
			}
		}

		[Fact]
		public void ActionsOfTheSessionGoOutInOneRequestAndFailWhenItFails() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var user = session.user;
				GameWorld.AddNetwork();
				var sender = ActionSender.Instance;
				// Sent at the next frame rather than half a second of real time later.
				GameWorld.Wire(sender, "m_timeToSend", 0.0);
				var reported = new List<Error>();
				// The handler is added before any action is queued, so the error from the first
				// send is not missed.
				sender.OnError += reported.Add;

				// Each Execute queues its collect with the sender, and hasAction confirms this
				// before any frame has run.
				var actions = session.buildings.ToList().Select(x => user.Execute(new CollectAction(user, x))).ToList();
				Assert.True(sender.hasAction);
				// Every request fails before it leaves: the list comes back with a critical error.
				GameWorld.RunUntil(() => !sender.isWorking);
				// Assert.Single requires exactly one error for all the shops' collects, which
				// shows they went out together rather than one request per action.
				Assert.True(Assert.Single(reported).hasCriticalError);
				Assert.All(actions, x => Assert.True(x.failed));
			}
		}
	}
}
