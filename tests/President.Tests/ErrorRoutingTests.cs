/*
 * Tests how API errors are decoded and where they are routed. ReadError runs an error dictionary
 * through the same MsgPack and Serializer path as a real response, and the first test checks how
 * the resulting Error is classed. The other tests build a GameWorld with Main, a panel manager
 * and, where needed, the network, then enter a MissionBeforeTalkState. They check that a critical
 * request error freezes that state and ends in a reboot, while a warning only raises an alert.
 */
using System.Collections.Generic;
using System.Linq;
using President.App;
using President.App.MainStates;
using President.Models;
using President.Networking;
using Xunit;

namespace President.Tests {
	public class ErrorRoutingTests {
		/// <summary>
		/// Wraps the dictionary in a full response, packs it with MsgPack and reads it back as
		/// ApiResponse&lt;None&gt;, returning only its error part.
		/// </summary>
		static Error ReadError(Dictionary<string, object> error) {
			return Serializer.Deserialize<ApiResponse<None>>(MsgPack.MsgPack.Serialize(GameData.Response(error))).error;
		}

		[Fact]
		public void ResponseErrorIsCriticalUnlessTheServerNamesItAWarning() {
			var warning = ReadError(new Dictionary<string, object> { { "type", "WARNING" }, { "message", "busy" }, { "code", "(E1)" } });
			Assert.True(warning.hasError);
			Assert.False(warning.hasCriticalError);
			// Message and code are kept apart; "busy" plus "(E1)" gives "busy(E1)".
			Assert.Equal("busy(E1)", warning.message + warning.code);

			var critical = ReadError(new Dictionary<string, object> { { "type", "CRITICAL" }, { "message", "broken" } });
			Assert.True(critical.hasCriticalError);
			// An error that names no type is an unknown one, and critical too.
			var untyped = ReadError(new Dictionary<string, object> { { "message", "?" } });
			Assert.Equal(ErrorType.UNKNOWN, untyped.type);
			Assert.True(untyped.hasCriticalError);

			// With no error dictionary the response still yields an Error object, so hasError can
			// be read and is false.
			Assert.False(ReadError(null).hasError);
		}

		[Fact]
		public void CriticalErrorOfARequestGoesToMainsErrorHandlingNotToTheCaller() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var http = GameWorld.AddNetwork();
				var panels = GameWorld.AddPanelManager();
				var main = GameWorld.AddMain();
				var state = main.State().Enter<MissionBeforeTalkState>(s => s.Setup(session.missions.First()));

				// The request fails before it leaves (the world's debug switch), with an unknown error.
				bool answered = false;
				// The callback never runs: the failure is handed to the current state instead of
				// the caller.
				http.FriendUserList(x => answered = true);
				Assert.False(answered);
				Assert.True(state.errorProcessing);
				Assert.True(state.isFrozen);
				// While the state is frozen, entering another state returns null.
				Assert.Null(main.State().Enter<MissionBeforeTalkState>());

				// OK on the error dialog reboots the game.
				var dialog = panels.GetPanel("GeneralAlertPanel");
				GameWorld.RunUntil(() => dialog.isShown);
				dialog.gameObject.SendMessage("Ok");
				// Pumps the loop until Main reports it is rebooting.
				GameWorld.RunUntil(() => Main.rebooting);
			}
		}

		[Fact]
		public void WarningOnlyShowsAnAlertAndTheStateGoesOn() {
			using (var world = new GameWorld()) {
				var session = world.StartSession();
				var panels = GameWorld.AddPanelManager();
				var main = GameWorld.AddMain();
				var state = main.State().Enter<MissionBeforeTalkState>(s => s.Setup(session.missions.First()));

				main.HandleApiWarning(new Error(ErrorType.WARNING, "busy"));
				Assert.True(panels.HasPanel("GeneralAlertPanel"));
				Assert.False(state.errorProcessing);
				Assert.False(state.isFrozen);
				// The state was never frozen, so a new state can still be entered.
				Assert.NotNull(main.State().Enter<MissionBeforeTalkState>(s => s.Setup(session.missions.First())));
			}
		}
	}
}
