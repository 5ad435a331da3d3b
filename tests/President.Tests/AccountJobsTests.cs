using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;
using static President.Tests.PlayerDriver;

namespace President.Tests
{
	// The jobs of start-up and the account, typed into the start (stubs/Player) as a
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
					Assert.True(Requested(data, "POST /ajax/defs/index"));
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

					// Google: the device lists no account.
					player.Send("OnRequestBack");
					Expect(player, "panel: AdvancedLoginSelectPanel");
					player.Send("OnGoogle");
					Expect(player, "panel: AdvancedLoginPanel");
					Assert.Contains("googleAccounts=0", Answer(player, "rows", "rows: "));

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

		// With the device's account (UNITY_STANDIN_ACCOUNT): a new player's first login links it, the account menu links
		// it again and links Facebook, and a transfer code shown there moves the player to a fresh data folder on the same
		// server. Meanwhile, devices at the title log in as that player with Google and with Facebook; a device whose
		// account is not linked gets the error; a fresh one whose account is linked logs in at boot. Last, a server
		// started over these records, the player's with an e-mail and password (README), takes the e-mail login.
		[Fact]
		public void LinkedAccountsTransferCodeAndLogins()
		{
			const string mayor = "mayor@example.com,Mayor Mo", deputy = "deputy@example.com,Deputy", clerk = "clerk@example.com,Clerk";
			var home = NewDataFolder();
			var folders = new List<string> { home };
			string Joined()
			{
				var folder = NewDataFolder();
				folders.Add(folder);
				Directory.CreateDirectory(Path.Combine(folder, "Server"));
				File.WriteAllText(Path.Combine(folder, "Server", "join.txt"), home);
				return folder;
			}
			try
			{
				string file;
				using (var device = new PlayerProcess(home, mayor))
				{
					// Signed in at boot, the account is not linked yet: on to the title.
					Expect(device, "panel: TitlePanel");
					Assert.True(Requested(home, "POST /ajax/registers/status-google-account"));
					using (var google = new PlayerProcess(Joined(), mayor))
					using (var facebook = new PlayerProcess(Joined(), mayor))
					{
						Expect(google, "panel: TitlePanel");
						Expect(facebook, "panel: TitlePanel");

						device.Send("OnStart");
						device.Send("OnSkipMovie");
						Expect(device, "panel: SelectCompanyWindowPanel");
						device.Send("OnSelectBill");
						device.Send("OnOk");
						Expect(device, "state: InGameState", CloseLoginBonus);
						file = RecordFile(home);
						Until(() => (string)Read(file)["accounts"]["google"] == "mayor@example.com");

						// The account menu: signed out of the platform, then linked again (it is this player's).
						device.Send("OnSetUp");
						Expect(device, "panel: SetUpPanel");
						device.Send("OnAccount");
						Expect(device, "panel: AccountMenuPanel");
						var checks = Requests(home).Count(x => x == "POST /ajax/registers/status-google-account");
						device.Send("OnRegisterPlatform");
						device.Send("OnRegisterPlatform");
						Expect(device, "state: RegisterPlatformAccountState");
						Expect(device, "state: AccountMenuState");
						Assert.Equal(checks + 1, Requests(home).Count(x => x == "POST /ajax/registers/status-google-account"));
						device.Send("OnRegisterFacebook");
						Expect(device, "state: RegisterFacebookAccountState");
						Expect(device, "state: AccountMenuState");
						Assert.Equal("mayor@example.com", (string)Read(file)["accounts"]["facebook"]);

						// At the title of two more devices: Google (the form lists the device's account), then Facebook.
						google.Send("OnAdvanced");
						Expect(google, "panel: AdvancedLoginSelectPanel");
						google.Send("OnGoogle");
						Expect(google, "panel: AdvancedLoginPanel");
						Assert.Equal("mayor@example.com", Answer(google, "row googleAccounts 0 email", "row: googleAccounts 0 email="));
						google.Send("OnInputPassword secret1");
						google.Send("OnOk");
						Expect(google, "panel: GeneralAlertPanel");
						google.Send("Ok");
						Expect(google, "state: PseudoOpeningState");
						Expect(google, "state: InGameState", CloseLoginBonus);
						Assert.Equal("1", Status(google)["user"]);
						google.Quit();
						facebook.Send("OnAdvanced");
						Expect(facebook, "panel: AdvancedLoginSelectPanel");
						facebook.Send("OnFacebook");
						Expect(facebook, "panel: GeneralConfirmPanel");
						facebook.Send("Ok");
						Expect(facebook, "panel: GeneralAlertPanel");
						facebook.Send("Ok");
						Expect(facebook, "state: PseudoOpeningState");
						Expect(facebook, "state: InGameState", CloseLoginBonus);
						Assert.Equal("1", Status(facebook)["user"]);
						facebook.Quit();
					}

					device.Send("OnRegisterDevice");
					Expect(device, "panel: AccountMenuTransferPanel");
					device.Send("OnOldDevice");
					Expect(device, "panel: AccountMenuSelectDevicePanel");
					device.Send("OnOtherDevice");
					Expect(device, "panel: AccountMenuShowCodePanel");
					var code = (string)Read(file)["transferCode"];

					// A fresh device whose account nobody linked: Google and Facebook find no one. Its new player (the
					// account linked at the first login) takes the code and opens the first player's city.
					using (var target = new PlayerProcess(Joined(), deputy))
					{
						Expect(target, "panel: TitlePanel");
						target.Send("OnAdvanced");
						Expect(target, "panel: AdvancedLoginSelectPanel");
						target.Send("OnGoogle");
						Expect(target, "panel: AdvancedLoginPanel");
						target.Send("OnInputPassword secret1");
						target.Send("OnOk");
						Expect(target, "panel: GeneralAlertPanel");
						Until(() => Requested(home, "POST /ajax/registers/auth-google -> No account is registered with these details."));
						target.Send("Ok");
						target.Send("OnRequestBack");
						Expect(target, "panel: AdvancedLoginSelectPanel");
						target.Send("OnFacebook");
						Expect(target, "panel: GeneralConfirmPanel");
						target.Send("Ok");
						Expect(target, "panel: GeneralAlertPanel");
						Until(() => Requested(home, "POST /ajax/registers/auth-facebook -> No account is registered with these details."));
						target.Send("Ok");
						target.Send("OnRequestClose");
						target.Send("OnStart");
						target.Send("OnSkipMovie");
						Expect(target, "panel: SelectCompanyWindowPanel");
						target.Send("OnSelectBill");
						target.Send("OnOk");
						Expect(target, "state: InGameState", CloseLoginBonus);
						Assert.Equal("2", Status(target)["user"]);
						target.Send("OnSetUp");
						Expect(target, "panel: SetUpPanel");
						target.Send("OnAccount");
						Expect(target, "panel: AccountMenuPanel");
						target.Send("OnRegisterDevice");
						Expect(target, "panel: AccountMenuTransferPanel");
						target.Send("OnNewDevice");
						Expect(target, "panel: AccountMenuInputCodePanel");
						target.Send("OnInputCode \"" + code + "\"");
						target.Send("OnOk");
						Expect(target, "state: BootState");
						Expect(target, "state: InGameState", CloseLoginBonus);
						Assert.Equal("1", Status(target)["user"]);
						Assert.Null(Read(file)["transferCode"]);
						target.Quit();
					}

					// A fresh device whose account is linked: from the boot straight to the player's city.
					using (var auto = new PlayerProcess(Joined(), mayor))
					{
						Expect(auto, "state: SwitchByAccountState");
						Expect(auto, "state: PseudoOpeningState");
						Expect(auto, "state: InGameState", CloseLoginBonus);
						Assert.DoesNotContain("state: TitleState", auto.transcript);
						Assert.True(Requested(home, "POST /ajax/registers/auth-google"));
						Assert.Equal("1", Status(auto)["user"]);
						auto.Quit();
					}
					device.Quit();
				}

				// The e-mail account, kept on the record's file: the address and the password's SHA-256.
				var mail = NewDataFolder();
				folders.Add(mail);
				Directory.CreateDirectory(Path.Combine(mail, "Server", "records"));
				foreach (var record in Directory.GetFiles(Path.Combine(home, "Server", "records"), "*.json"))
					File.Copy(record, Path.Combine(mail, "Server", "records", Path.GetFileName(record)));
				var player1 = Read(file);
				player1["email"] = "mayor@example.com";
				player1["emailPassword"] = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("secret1")));
				File.WriteAllText(Path.Combine(mail, "Server", "records", Path.GetFileName(file)), player1.ToJsonString());
				using (var device = new PlayerProcess(mail, clerk))
				{
					Expect(device, "panel: TitlePanel");
					device.Send("OnAdvanced");
					Expect(device, "panel: AdvancedLoginSelectPanel");
					device.Send("OnPresident");
					Expect(device, "panel: AdvancedLoginPanel");
					device.Send("OnInputEmail mayor@example.com");
					device.Send("OnInputPassword secret2");
					device.Send("OnOk");
					Expect(device, "panel: GeneralAlertPanel");
					Until(() => Requested(mail, "POST /ajax/registers/auth-bcity -> No account is registered with these details."));
					device.Send("Ok");
					device.Send("OnInputPassword secret1");
					device.Send("OnOk");
					Expect(device, "panel: GeneralAlertPanel");
					device.Send("Ok");
					Expect(device, "state: PseudoOpeningState");
					Expect(device, "state: InGameState", CloseLoginBonus);
					Assert.Equal("1", Status(device)["user"]);
					device.Quit();
				}
			}
			finally
			{
				folders.ForEach(DeleteDataFolder);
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

		// A record file of the server (PlayerDriver.Record reads the one player's).
		static JsonObject Read(string file)
		{
			return (JsonObject)JsonNode.Parse(ReadShared(file));
		}

		static bool Logged(string data, string text)
		{
			return ReadShared(Path.Combine(data, "Player.log")).Contains(text);
		}
	}
}
