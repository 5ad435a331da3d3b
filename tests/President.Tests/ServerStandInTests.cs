using System;
using System.IO;
using President.App;
using President.Models;
using President.Networking;
using ServerStandIn;
using UnityEngine;
using Xunit;

namespace President.Tests {
	// The stand-in fills the game's static data tables and the test drives the engine's frames, so it runs
	// alone, after the tests that run in parallel.
	[CollectionDefinition("ServerStandIn", DisableParallelization = true)]
	public class ServerStandInCollection { }

	[Collection("ServerStandIn")]
	public class ServerStandInTests {
		// The scene's Main as the game's requests find it, without waking it (its Awake needs the scene's
		// prefabs): registered as the singleton instance, holding the player's prefs.
		class MainSlot : SingletonBehaviour<Main> {
			public static void Set(Main main) { instance = main; }
		}

		// Runs frames until the condition holds, for up to 20 seconds of wall time: the requests go over
		// real sockets.
		static bool RunUntil(Func<bool> condition) {
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!condition()) {
				if (clock.Elapsed > TimeSpan.FromSeconds(20)) return false;
				EngineLoop.Step();
				System.Threading.Thread.Sleep(2);
			}
			return true;
		}

		[Fact]
		public void CreateAndLoginRunThroughTheGamesRequesterAgainstTheStandIn() {
			var folder = Path.Combine(Path.GetTempPath(), "server-stand-in-" + Guid.NewGuid().ToString("N"));
			var oldHost = Environment.GetEnvironmentVariable("UNITY_STANDIN_HOST");
			var oldData = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
			var oldKey = Cipher.publicKey;
			EngineLoop.Reset();
			try {
				using (var server = GameServer.Start(0, Path.Combine(folder, "server"))) {
					Environment.SetEnvironmentVariable("UNITY_STANDIN_HOST", server.host);
					Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", Path.Combine(folder, "client"));
					Cipher.publicKey = server.publicKey;

					var network = new GameObject("Network");
					network.AddComponent<Credentials>();
					network.AddComponent<ApiRequester>();
					network.AddComponent<President.Networking.HTTP>();
					network.AddComponent<President.TimeProvider>();
					var http = network.AddComponent<HttpManager>();
					var holder = new GameObject("Main");
					holder.SetActive(false);
					var main = holder.AddComponent<Main>();
					MainSlot.Set(main);
					main.playerPrefsModel = PlayerPrefsModel.Load();
					Assert.True(string.IsNullOrEmpty(main.playerPrefsModel.token));

					// No token yet: the start creates a user of the company chosen.
					Error createError = null;
					SingleLoginModel created = null;
					http.HttpManagerStart((e, login) => { createError = e; created = login; }, null, true, 2);
					Assert.True(RunUntil(() => createError != null), "no answer to /users/create");
					Assert.False(createError.hasError, createError.message);
					Assert.IsType<UserCreateResponse>(created);
					Assert.False(string.IsNullOrEmpty(created.user.name));
					var token = main.playerPrefsModel.token;
					Assert.False(string.IsNullOrEmpty(token));
					Assert.Equal(((UserCreateResponse)created).key, main.playerPrefsModel.key);
					Assert.False(string.IsNullOrEmpty(ApiRequester.Instance.session));

					// With the token stored, the start logs in: the request is encrypted with the player's key.
					Error loginError = null;
					SingleLoginModel login = null;
					http.HttpManagerStart((e, l) => { loginError = e; login = l; }, null, false);
					Assert.True(RunUntil(() => loginError != null), "no answer to /users/login");
					Assert.False(loginError.hasError, loginError.message);
					Assert.Equal((int)created.user.id, (int)login.user.id);
					Assert.NotEmpty(login.buildings);
					Assert.Equal(token, main.playerPrefsModel.token);

					// A signature from another key fails the client's check: the answer is not taken.
					Cipher.publicKey = CipherData.PUBLIC_KEY_STRING;
					Error rejected = null;
					http.Login((e, l) => rejected = e, null, false, false);
					Assert.True(RunUntil(() => rejected != null), "no answer to the second login");
					Assert.True(rejected.hasError);
				}
			} finally {
				MainSlot.Set(null);
				EngineLoop.Reset();
				Cipher.publicKey = oldKey;
				Environment.SetEnvironmentVariable("UNITY_STANDIN_HOST", oldHost);
				Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", oldData);
				try { Directory.Delete(folder, true); } catch (IOException) { }
			}
		}
	}
}
