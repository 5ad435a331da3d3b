using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace President.Tests
{
	// The start (stubs/Player) on an empty data folder: a new player goes from the title to the city; a second
	// start with the same folder goes straight to the city with the kept token.
	public class PlayerStartTests
	{
		static readonly TimeSpan Timeout = TimeSpan.FromMinutes(2);

		sealed class PlayerProcess : IDisposable
		{
			readonly Process m_process;
			readonly BlockingCollection<string> m_lines = new BlockingCollection<string>();
			public readonly List<string> transcript = new List<string>();

			public PlayerProcess(string data)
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
		static readonly Dictionary<string, string> CloseLoginBonus = new Dictionary<string, string> { { "panel: LoginBonusPanel", "OnClose" } };

		static void Expect(PlayerProcess player, string line, Dictionary<string, string> answers = null)
		{
			Assert.True(player.WaitFor(line, answers), "no \"" + line + "\" in:\n" + string.Join("\n", player.transcript));
		}

		[Fact]
		public void NewPlayerReachesTheCityAndComesBackWithTheKeptToken()
		{
			var data = Path.Combine(Path.GetTempPath(), "player-start-" + Guid.NewGuid().ToString("N"));
			try
			{
				using (var first = new PlayerProcess(data))
				{
					Expect(first, "state: BootState");
					Expect(first, "state: SwitchByAccountState");
					Expect(first, "state: TitleState");
					Expect(first, "panel: TitlePanel");
					first.Send("OnStart");
					first.Send("OnSkipMovie");
					Expect(first, "state: SelectCompanyState");
					Expect(first, "panel: SelectCompanyWindowPanel");
					first.Send("OnSelectBill");
					first.Send("OnOk");
					Expect(first, "state: PseudoOpeningState");
					Expect(first, "state: PrepareGridState");
					Expect(first, "state: StartingState");
					Expect(first, "state: LoginBonusState");
					Expect(first, "panel: LoginBonusPanel");
					first.Send("OnClose");
					Expect(first, "state: InGameState");
					first.Quit();
				}
				var records = Directory.GetFiles(Path.Combine(data, "Server"), "*", SearchOption.AllDirectories);
				Assert.Single(records);

				using (var second = new PlayerProcess(data))
				{
					Expect(second, "state: BootState");
					Expect(second, "state: PseudoOpeningState");
					Expect(second, "state: PrepareGridState");
					Expect(second, "state: StartingState");
					Expect(second, "state: InGameState", CloseLoginBonus);
					second.Quit();
					var states = second.transcript.Where(x => x.StartsWith("state: ")).ToList();
					Assert.DoesNotContain("state: SwitchByAccountState", states);
					Assert.DoesNotContain("state: TitleState", states);
				}
				Assert.Equal(records, Directory.GetFiles(Path.Combine(data, "Server"), "*", SearchOption.AllDirectories));
			}
			finally
			{
				try { Directory.Delete(data, true); } catch (IOException) { }
			}
		}
	}
}
