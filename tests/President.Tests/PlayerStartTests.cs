/*
 * Runs the player as a separate process on a new temporary data folder. The test reads its
 * transcript of state and panel lines and sends it UI messages in the order each screen needs. The
 * first run goes from the title through company selection and the login bonus to the city and
 * leaves exactly one JSON record under Server. The second run on the same folder must skip the
 * account and title states, and it leaves the set of record files unchanged.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static President.Tests.PlayerDriver;

namespace President.Tests
{
	// The start (stubs/Player) on an empty data folder: a new player goes from the title to the city; a second
	// start with the same folder goes straight to the city with the kept token.
	public class PlayerStartTests
	{
		[Fact]
		public void NewPlayerReachesTheCityAndComesBackWithTheKeptToken()
		{
			// A new GUID-named folder gives every run an empty data folder of its own.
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
				// One record file shows that the first start created a single account.
				var records = Directory.GetFiles(Path.Combine(data, "Server"), "*.json", SearchOption.AllDirectories);
				Assert.Single(records);

				using (var second = new PlayerProcess(data))
				{
					Expect(second, "state: BootState");
					Expect(second, "state: PseudoOpeningState");
					Expect(second, "state: PrepareGridState");
					Expect(second, "state: StartingState");
					// LoginBonusState is not expected by name here; CloseLoginBonus is handed to
					// Expect for the way to the city.
					Expect(second, "state: InGameState", CloseLoginBonus);
					second.Quit();
					var states = second.transcript.Where(x => x.StartsWith("state: ")).ToList();
					Assert.DoesNotContain("state: SwitchByAccountState", states);
					Assert.DoesNotContain("state: TitleState", states);
				}
				// Same file paths as after the first run, so the second start created no new
				// record.
				Assert.Equal(records, Directory.GetFiles(Path.Combine(data, "Server"), "*.json", SearchOption.AllDirectories));
			}
			finally
			{
				// A failed cleanup is ignored so that it cannot fail the test.
				try { Directory.Delete(data, true); } catch (IOException) { }
			}
		}
	}
}
