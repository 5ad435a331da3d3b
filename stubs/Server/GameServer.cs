// The stand-in of the game's server. The game's real server is not part of this project and is not rebuilt:
// this is a plain web server on loopback (127.0.0.1) that answers the client's requests in the client's own
// protocol (see Protocol.cs), so that the game's code runs here.
//  - /ajax/<path>: every request class of the game (ApiTable.cs); the endpoints the game's jobs use answer
//    from the request and the player's record (Endpoints*.cs), any other answers success with an empty
//    answer of its type;
//  - /ajax/defs/<name> and /assets/4.5/a/...: the data tables and asset bundles (GameData.cs);
//  - /realtime: the WebSocket channel of matchmaking (Realtime.cs).
// Alone: `dotnet run --project stubs/Server [-- --Port 8080 --Data ./server-data]` (or the environment
// variables STANDIN_SERVER_PORT and STANDIN_SERVER_DATA); point the game at it with UNITY_STANDIN_HOST=127.0.0.1:8080.
// In-process: GameServer.Start(port, dataFolder) (port 0 takes a free one) gives the host and the public key
// the client's Cipher.publicKey must be set to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using President;
using President.Networking;

namespace ServerStandIn {
	public sealed class GameServer : IDisposable {
		readonly WebApplication m_app;
		readonly Protocol m_protocol = new Protocol();
		readonly Dictionary<string, Func<Call, object>> m_endpoints = new Dictionary<string, Func<Call, object>>();

		internal readonly RecordStore records;
		internal readonly GameData data;
		internal readonly Realtime realtime;
		internal readonly Random random = new Random();

		// "127.0.0.1:port", the value UNITY_STANDIN_HOST takes.
		public string host { get; private set; }
		public string baseUrl { get { return "http://" + host; } }
		public int port { get; private set; }
		// Base64 of the X.509 key that checks this server's signatures: the client's Cipher.publicKey.
		public string publicKey { get { return m_protocol.publicKey; } }
		// Writes one line per request to the console.
		public bool verbose { get; set; }
		// A file that gets the same line per request (none: no file).
		public string requestLog { get; set; }
		readonly object m_requestLogLock = new object();

		GameServer(int port, string dataFolder) {
			records = new RecordStore(dataFolder);
			data = new GameData(Path.Combine(AppContext.BaseDirectory, "Data"));
			realtime = new Realtime(this);
			Endpoints.Register(this, m_endpoints);
			SocialEndpoints.Register(this, m_endpoints);
			MatchEndpoints.Register(this, m_endpoints);
			RoomEndpoints.Register(this, m_endpoints);
			ProgressEndpoints.Register(this, m_endpoints);
			SettingEndpoints.Register(this, m_endpoints);
			EconomyEndpoints.Register(this, m_endpoints);

			var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.ClearProviders();
			builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
			m_app = builder.Build();
			m_app.UseWebSockets();
			m_app.Map("/ajax/{**path}", HandleApi);
			m_app.MapGet("/assets/4.5/a/{**path}", HandleAsset);
			m_app.Map(Realtime.PATH, realtime.Accept);
		}

		// Starts the server on 127.0.0.1:port (0: a free port), its records under dataFolder.
		public static GameServer Start(int port, string dataFolder) {
			var server = new GameServer(port, dataFolder);
			server.m_app.StartAsync().GetAwaiter().GetResult();
			var address = server.m_app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			server.port = new Uri(address).Port;
			server.host = IPAddress.Loopback + ":" + server.port;
			return server;
		}

		public void Dispose() {
			realtime.Dispose();
			m_app.StopAsync().GetAwaiter().GetResult();
			((IDisposable)m_app).Dispose();
			m_protocol.Dispose();
			data.UnloadTables();
		}

		public static int Main(string[] args) {
			var settings = new ConfigurationBuilder().AddEnvironmentVariables("STANDIN_SERVER_").AddCommandLine(args).Build();
			var port = int.Parse(settings["Port"] ?? "8080");
			var dataFolder = Path.GetFullPath(settings["Data"] ?? "server-data");
			using (var server = Start(port, dataFolder)) {
				server.verbose = true;
				Console.WriteLine("Server stand-in on {0} (records in {1})", server.baseUrl, dataFolder);
				Console.WriteLine("UNITY_STANDIN_HOST={0}", server.host);
				Console.WriteLine("public key: {0}", server.publicKey);
				// Ctrl+C or SIGTERM stops it.
				server.m_app.WaitForShutdown();
			}
			return 0;
		}

		async Task HandleApi(HttpContext http) {
			var path = http.Request.Path.Value;
			var entries = ApiTable.Find(path);
			const string defsPrefix = "/ajax/defs/";
			if (entries == null && path.StartsWith(defsPrefix) && data.HasTable(path.Substring(defsPrefix.Length))) {
				http.Response.ContentType = "text/plain";
				await http.Response.WriteAsync(data.TableBody(path.Substring(defsPrefix.Length)));
				return;
			}
			if (entries == null) {
				Log("404 {0}", path);
				http.Response.StatusCode = 404;
				return;
			}

			var entry = entries[0];
			var call = new Call { entry = entry, token = http.Request.Headers[President.Networking.HTTP.TOKEN_HEADER].FirstOrDefault() };
			call.record = records.ByToken(call.token);
			string key = null;
			string posted = null;
			if (http.Request.HasFormContentType) {
				var form = await http.Request.ReadFormAsync();
				posted = form["data"].FirstOrDefault();
			}
			object response = null;
			var goldBefore = call.record != null ? call.record.gold : -1;
			try {
				if (!string.IsNullOrEmpty(posted)) {
					call.api = m_protocol.ReadRequest(entries, posted, call.record != null ? call.record.key : null, out entry, out key);
					call.entry = entry;
					call.args = call.api.GetPostParams();
				}
				Func<Call, object> endpoint;
				response = m_endpoints.TryGetValue(path, out endpoint) ? endpoint(call) : ApiTable.EmptyTree(entry.responseType);
				Check(entry, response);
			} catch (CallError e) {
				call.error = new Error(e.type, e.Message);
				response = null;
			} catch (Exception e) {
				Console.Error.WriteLine("{0}: {1}", path, e);
				call.error = new Error(ErrorType.UNKNOWN, e.GetBaseException().Message);
				response = null;
			}
			if (key == null) {
				// A request without parameters: the key the client would have used.
				key = !entry.useDefaultKey && call.record != null ? call.record.key : Cipher.DEFAULT_NETWORKHASH;
			}
			var version = call.version ?? (call.record != null ? RoomEndpoints.VersionFor(call.record) : 0);
			// The actions posted to */execute are only kept, so the record's gold is news to the client only
			// when this call changed it (a shop purchase, a present).
			var player = call.record ?? records.ByToken(call.token);
			var currentGold = player != null && player.gold != goldBefore ? player.gold : -1;
			var envelope = Protocol.Envelope(entry.responseType, response, call.error, version, data.AssetVersions(), call.actions, currentGold);
			string signature;
			var body = m_protocol.Seal(envelope, key, out signature);
			http.Response.Headers["X-SIGNATURE"] = signature;
			foreach (var header in call.headers) http.Response.Headers[header.Key] = header.Value;
			http.Response.ContentType = "text/plain";
			Log("{0} {1}{2}", http.Request.Method, path, call.error != null ? " -> " + call.error.message : "");
			await http.Response.WriteAsync(body);
		}

		// The answer should read as the client's type; one that does not is reported here (a fault of this
		// server), and sent as it is: the client's own check then fails as it would with any server.
		void Check(ApiEntry entry, object response) {
			try {
				PlainTree.Read(entry.responseType, response);
			} catch (Exception e) {
				Console.Error.WriteLine("{0}: the answer does not read as {1}: {2}", entry.path, entry.responseType.Name, e.GetBaseException().Message);
			}
		}

		async Task HandleAsset(HttpContext http) {
			var file = data.AssetFile((string)http.Request.RouteValues["path"]);
			if (file == null) {
				Log("404 {0}", http.Request.Path);
				http.Response.StatusCode = 404;
				return;
			}
			http.Response.ContentType = "application/octet-stream";
			await http.Response.Body.WriteAsync(file);
		}

		internal void Log(string format, params object[] args) {
			if (verbose) Console.WriteLine(format, args);
			if (requestLog != null) lock (m_requestLogLock) File.AppendAllText(requestLog, string.Format(format, args) + "\n");
		}
	}
}
