using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;
using static President.Tests.PlayerDriver;

namespace President.Tests
{
	// The jobs of start-up and the account (issue 14, items 1 and 5), typed into the start (stubs/Player) as a
	// player would, each checked on the console, in the server's record and request log, or in the engine's log.
	public class AccountJobsTests
	{
		static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);

		// Boot, the platform's auto-login (not available: on to the title), deleting the cache, the advanced logins
		// and the forgotten password, then a new player who chooses a company and gets the day's login bonus.
		[Fact]
		public void TitleAdvancedLoginAndANewPlayersCompany()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = new PlayerProcess(data))
				{
					Expect(player, "state: BootState");
					Expect(player, "state: SwitchByAccountState");
					Expect(player, "state: TitleState");
					Expect(player, "panel: TitlePanel");
					Assert.True(Requested(data, "GET /ajax/settings/region"));
					Assert.True(Requested(data, "GET /ajax/defs/index"));
					Assert.True(Directory.EnumerateFileSystemEntries(Path.Combine(data, "Cache")).Any());

					// Delete the cache: confirmed, the game reboots.
					player.Send("OnCache");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					Expect(player, "state: BootState");
					Expect(player, "panel: TitlePanel");

					// Facebook: its stand-in answers "not available", shown in an alert.
					player.Send("OnAdvanced");
					Expect(player, "panel: AdvancedLoginSelectPanel");
					player.Send("OnFacebook");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");

					// The e-mail account: the server knows no such account and says so.
					player.Send("OnPresident");
					Expect(player, "panel: AdvancedLoginPanel");
					player.Send("OnInputEmail mayor@example.com");
					player.Send("OnInputPassword secret1");
					player.Send("OnOk");
					Expect(player, "panel: GeneralAlertPanel");
					Until(() => Requested(data, "POST /ajax/registers/auth-bcity -> No account is registered with these details."));
					player.Send("Ok");

					// Google: the device lists no account, so the form is refused before any request.
					player.Send("OnRequestBack");
					Expect(player, "panel: AdvancedLoginSelectPanel");
					player.Send("OnGoogle");
					Expect(player, "panel: AdvancedLoginPanel");
					player.Send("OnInputPassword secret1");
					player.Send("OnOk");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Assert.False(Requested(data, "POST /ajax/registers/auth-google"));

					// Forgot password: the details go into a mail to support.
					player.Send("OnForgotPassword");
					Expect(player, "panel: ForgotPasswordPanel");
					player.Send("OnSelectAccountType \"1\"");
					player.Send("OnInputEmail mayor@example.com");
					player.Send("OnInputName Mayor");
					player.Send("OnInputRank \"3\"");
					player.Send("OnOk");
					Until(() => Logged(data, "Application.OpenURL: mailto:"));
					player.Send("OnRequestClose");
					Expect(player, "panel: AdvancedLoginSelectPanel");
					player.Send("OnRequestClose");

					// A new player: Zach, changed mind, Bill.
					player.Send("OnStart");
					player.Send("OnSkipMovie");
					Expect(player, "panel: SelectCompanyWindowPanel");
					player.Send("OnSelectZach");
					player.Send("OnCancel");
					player.Send("OnSelectBill");
					player.Send("OnOk");
					Expect(player, "state: PseudoOpeningState");
					Expect(player, "panel: LoginBonusPanel");
					var record = Record(data);
					Assert.Equal(2, (int)record["companyId"]);
					Assert.Contains(record["presents"].AsArray(), p => ((string)p["description"]).StartsWith("Login bonus") && (string)p["rewardType"] == "COIN");
					player.Send("OnClose");
					Expect(player, "state: InGameState");
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// The settings menu: push notices, the parental lock on and off, performance, then the language (which
		// reboots) and the cache (which reboots too).
		[Fact]
		public void SettingsPushParentalLockLanguageAndCache()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = NewPlayerInCity(data))
				{
					player.Send("OnSetUp");
					Expect(player, "panel: SetUpPanel");

					player.Send("OnPush");
					Expect(player, "panel: PushSettingsPanel");
					foreach (var command in new[] { "OnSingle", "OnPvP", "OnInAppNotification" })
					{
						player.Send(command);
						Expect(player, "panel: GeneralAlertPanel");
						player.Send("Ok");
					}
					Until(() => { var r = Record(data); return (bool)r["enablePush"] && (bool)r["enablePushPvp"] && (bool)r["enableInAppNotification"]; });
					player.Send("OnRequestClose");
					Expect(player, "panel: SetUpPanel");

					// The lock goes on with a password typed twice.
					player.Send("OnSecurity");
					Expect(player, "panel: SecurityOnPanel");
					player.Send("OnInputPassword \"1234\"");
					player.Send("OnInputConfirmPassword \"1234\"");
					player.Send("OnOk");
					Expect(player, "panel: GeneralAlertPanel");
					Until(() => Record(data)["parentalPassword"] != null);
					player.Send("Ok");
					TopPanel(player, "SetUpPanel");
					// It stays on with a wrong password, and goes off with the right one.
					player.Send("OnSecurity");
					Expect(player, "panel: SecurityOffPanel");
					player.Send("OnInputPassword \"9999\"");
					player.Send("OnOk");
					Expect(player, "panel: GeneralAlertPanel");
					Assert.True(Requested(data, "POST /ajax/user-settings/reset-password"));
					Assert.NotNull(Record(data)["parentalPassword"]);
					player.Send("Ok");
					player.Send("OnInputPassword \"1234\"");
					player.Send("OnOk");
					Expect(player, "panel: GeneralAlertPanel");
					Until(() => Record(data)["parentalPassword"] == null);
					player.Send("Ok");
					TopPanel(player, "SetUpPanel");

					player.Send("OnAdvancedSettings");
					Expect(player, "panel: PerformanceSettingsPanel");
					player.Send("OnChangeHideAreaEffect");
					player.Send("OnSavePowerRate 0.5");
					player.Send("OnRequestClose");
					TopPanel(player, "SetUpPanel");

					player.Send("OnLanguageSettings");
					Expect(player, "panel: LanguageSettingPanel");
					player.Send("OnFrench");
					Expect(player, "panel: GeneralAlertPanel");
					Assert.Equal("fr", (string)Record(data)["language"]);
					player.Send("Ok");
					Expect(player, "state: BootState");
					Expect(player, "state: InGameState");
					Assert.False(Logged(data, "Updated server language"));

					player.Send("OnSetUp");
					Expect(player, "panel: SetUpPanel");
					player.Send("OnClearCache");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					Expect(player, "state: BootState");
					Expect(player, "state: InGameState");
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// The profile (name, comment, avatar) and the account menu: Facebook and the platform answer "not
		// available", and the transfer code needs a platform account first.
		[Fact]
		public void ProfileAndAccountMenu()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = NewPlayerInCity(data))
				{
					player.Send("OnSetUp");
					Expect(player, "panel: SetUpPanel");
					player.Send("OnProfile");
					Expect(player, "panel: ProfilePanel");

					player.Send("OnChangeName");
					Expect(player, "panel: InputPlayerName");
					player.Send("OnKeyboard");
					player.Send("type Mayor Mo");
					NextFrames();
					player.Send("OnOk");
					Expect(player, "panel: ProfilePanel");
					Assert.Equal("Mayor Mo", (string)Record(data)["name"]);

					player.Send("OnChangeUserComment");
					Expect(player, "panel: InputUserCommentPanel");
					player.Send("OnKeyboard");
					player.Send("type Hello city");
					NextFrames();
					player.Send("OnOk");
					Expect(player, "panel: ProfilePanel");

					player.Send("OnChangeAvatar");
					Expect(player, "panel: VisitorSettingPanel");
					NextFrames();  // the panel is locked until the avatars have loaded
					player.Send("OnNext");
					Expect(player, "panel: VisitorConfirmPanel");
					player.Send("OnNext");
					Expect(player, "panel: ProfilePanel");
					Assert.True((bool)Record(data)["isSetPassport"]);
					player.Send("OnRequestClose");
					Expect(player, "panel: SetUpPanel");

					player.Send("OnAccount");
					Expect(player, "panel: AccountMenuPanel");
					player.Send("OnRegisterFacebook");
					Expect(player, "state: RegisterFacebookAccountState");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Expect(player, "state: AccountMenuState");
					player.Send("OnRegisterPlatform");
					Expect(player, "state: RegisterPlatformAccountState");
					Expect(player, "state: AccountMenuState");
					player.Send("OnRegisterDevice");
					Expect(player, "panel: AccountMenuTransferFailedPanel");
					player.Send("OnRegister");
					Expect(player, "state: RegisterPlatformAccountState");
					Expect(player, "state: AccountMenuState");
					Assert.False(Requested(data, "POST /ajax/registers/create-code"));
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// Resume after a short pause (the hidden interface comes back), soft sleep after an hour untouched (the game
		// reboots into the city), and logging in again on the way home from a rival's city.
		[Fact]
		public void SleepResumeAndLogInAgain()
		{
			var data = NewDataFolder();
			try
			{
				using (var player = NewPlayerInCity(data))
				{
					player.Send("pause");
					player.Send("resume");
					Until(() => Logged(data, "pause: False"));

					player.Send("idle 3610");
					Expect(player, "state: SoftSleepState");
					Expect(player, "panel: GeneralAlertPanel");
					player.Send("Ok");
					Expect(player, "state: BootState");
					Expect(player, "state: PseudoOpeningState");
					Expect(player, "state: InGameState");

					player.Send("OnGoToRivalCity");
					Expect(player, "panel: ConfirmGoToRivalCityPanel");
					player.Send("OnOk");
					Expect(player, "state: ShowLoginState");
					Expect(player, "state: InGameState");
					var logins = Requests(data).Count(x => x == "POST /ajax/users/login");
					player.Send("OnHome");
					Expect(player, "panel: GeneralConfirmPanel");
					player.Send("Ok");
					// Where the attack got ready meanwhile, its result comes first.
					Expect(player, "state: ReLoginState", new System.Collections.Generic.Dictionary<string, string> { { "panel: AttackResultPanel", "OnOk" } });
					Expect(player, "state: InGameState");
					Assert.Equal(logins + 1, Requests(data).Count(x => x == "POST /ajax/users/login"));
					player.Quit();
				}
			}
			finally
			{
				DeleteDataFolder(data);
			}
		}

		// Types status until the topmost panel is the one named (a panel shown again prints no line).
		static void TopPanel(PlayerProcess player, string panel)
		{
			Until(() => Status(player)["panel"] == panel);
		}

		// A few frames pass: what a keyboard was given reaches the game in the next frame.
		static void NextFrames()
		{
			Thread.Sleep(500);
		}

		static void Until(Func<bool> condition)
		{
			var clock = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(clock.Elapsed < Wait, "timed out");
				Thread.Sleep(200);
			}
		}

		static string[] Requests(string data)
		{
			var file = Path.Combine(data, "Server", "requests.log");
			return File.Exists(file) ? ReadShared(file).Split('\n') : new string[0];
		}

		static bool Requested(string data, string line)
		{
			return Requests(data).Contains(line);
		}

		static bool Logged(string data, string text)
		{
			return ReadShared(Path.Combine(data, "Player.log")).Contains(text);
		}
	}
}
