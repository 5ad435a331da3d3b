using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace President.Tests
{
	// Runs the start (stubs/Player) as the player would: a process reading typed lines, whose console tells the
	// states Main enters and the panels shown.
	public static class PlayerDriver
	{
		static readonly TimeSpan Timeout = TimeSpan.FromMinutes(2);

		public sealed class PlayerProcess : IDisposable
		{
			readonly Process m_process;
			readonly BlockingCollection<string> m_lines = new BlockingCollection<string>();
			public readonly List<string> transcript = new List<string>();

			// account: the device's account (UNITY_STANDIN_ACCOUNT, "identifier,display name"); null: none.
			public PlayerProcess(string data, string account = null)
			{
				var start = new ProcessStartInfo("dotnet")
				{
					RedirectStandardInput = true,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false,
				};
				start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
				start.ArgumentList.Add("--data");
				start.ArgumentList.Add(data);
				if (account != null) start.Environment["UNITY_STANDIN_ACCOUNT"] = account;
				m_process = Process.Start(start);
				m_process.OutputDataReceived += (s, e) => { if (e.Data != null) m_lines.Add(e.Data); };
				m_process.ErrorDataReceived += (s, e) => { };
				m_process.BeginOutputReadLine();
				m_process.BeginErrorReadLine();
			}

			// Reads the console until a line equal to the expected one; false when the time is up. Each line of
			// the answers is typed when its prompt shows up on the way.
			public bool WaitFor(string expected, Dictionary<string, string> answers = null)
			{
				var clock = Stopwatch.StartNew();
				while (clock.Elapsed < Timeout)
				{
					if (!m_lines.TryTake(out var line, TimeSpan.FromSeconds(1))) continue;
					transcript.Add(line);
					if (line == expected) return true;
					if (answers != null && answers.TryGetValue(line, out var answer)) Send(answer);
				}
				return false;
			}

			// The next console line, or null after a second without one.
			public string Next()
			{
				if (!m_lines.TryTake(out var line, TimeSpan.FromSeconds(1))) return null;
				transcript.Add(line);
				return line;
			}

			public void Send(string line)
			{
				m_process.StandardInput.WriteLine(line);
				m_process.StandardInput.Flush();
			}

			public void Quit()
			{
				Send("quit");
				Assert.True(m_process.WaitForExit(30000), "the player did not quit");
				m_process.WaitForExit();
				while (m_lines.TryTake(out var line)) transcript.Add(line);
			}

			public void Dispose()
			{
				if (!m_process.HasExited) m_process.Kill(true);
				m_process.Dispose();
			}
		}

		// The day's login bonus shows once a day: its panel is closed when it comes.
		public static readonly Dictionary<string, string> CloseLoginBonus = new Dictionary<string, string> { { "panel: LoginBonusPanel", "OnClose" } };

		public static void Expect(PlayerProcess player, string line, Dictionary<string, string> answers = null)
		{
			Assert.True(player.WaitFor(line, answers), "no \"" + line + "\" in:\n" + string.Join("\n", player.transcript));
		}

		// A new player on an empty data folder, taken from the title to the city.
		public static PlayerProcess NewPlayerInCity(string data)
		{
			var player = new PlayerProcess(data);
			Expect(player, "panel: TitlePanel");
			player.Send("OnStart");
			player.Send("OnSkipMovie");
			Expect(player, "panel: SelectCompanyWindowPanel");
			player.Send("OnSelectBill");
			player.Send("OnOk");
			Expect(player, "state: InGameState", CloseLoginBonus);
			return player;
		}

		// The line status prints: the city user's money, level, buildings and the topmost panel.
		public static Dictionary<string, string> Status(PlayerProcess player)
		{
			player.Send("status");
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed < Timeout)
			{
				var line = player.Next();
				if (line != null && line.StartsWith("status: "))
				{
					return line.Substring("status: ".Length).Split(' ').Select(x => x.Split('='))
						.Where(x => x.Length == 2).ToDictionary(x => x[0], x => x[1]);
				}
			}
			throw new TimeoutException("no status in:\n" + string.Join("\n", player.transcript));
		}

		// The rest of the console line the player answers with, starting with the prefix.
		public static string Answer(PlayerProcess player, string line, string prefix)
		{
			player.Send(line);
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed < Timeout)
			{
				var next = player.Next();
				if (next != null && next.StartsWith(prefix)) return next.Substring(prefix.Length);
			}
			throw new TimeoutException("no answer to \"" + line + "\" in:\n" + string.Join("\n", player.transcript));
		}

		public static string NewDataFolder()
		{
			return Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
		}

		public static void DeleteDataFolder(string data)
		{
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		// The one player's record on the server stand-in (<data>/Server/records).
		public static string RecordFile(string data)
		{
			return Directory.GetFiles(Path.Combine(data, "Server", "records"), "*.json").Single();
		}

		public static JsonObject Record(string data)
		{
			return (JsonObject)JsonNode.Parse(ReadShared(RecordFile(data)));
		}

		// The types of the actions the player posted (the record's log).
		public static List<string> Actions(string data)
		{
			var log = Record(data)["log"] as JsonArray ?? new JsonArray();
			return log.Select(entry => (entry["data"] as JsonObject)?["actions"] as JsonArray).Where(actions => actions != null)
				.SelectMany(actions => actions.Select(action => (string)action["action"])).ToList();
		}

		// A line of the server's request log (<data>/Server/requests.log).
		public static void WaitRequest(string data, string line)
		{
			var path = Path.Combine(data, "Server", "requests.log");
			var clock = Stopwatch.StartNew();
			while (!(File.Exists(path) && ReadShared(path).Split('\n').Any(l => l.Trim() == line)))
			{
				Assert.True(clock.Elapsed < TimeSpan.FromSeconds(40), "no request \"" + line + "\" in the server's log");
				Thread.Sleep(300);
			}
		}

		// The server and the player write their files while a test reads them: a record read half written is read
		// again.
		public static string ReadShared(string path)
		{
			var text = "";
			for (var i = 0; i < 50; i++)
			{
				try
				{
					using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
					using (var reader = new StreamReader(stream))
					{
						text = reader.ReadToEnd();
					}
					if (!path.EndsWith(".json") || text.TrimEnd().EndsWith("}")) return text;
				}
				catch (IOException)
				{
				}
				Thread.Sleep(100);
			}
			return text;
		}
	}
}
