// Part of the stand-in of the game's server (see GameServer.cs).
// The settings a player keeps on the server (/user-settings/*): the push notices, the language and the
// parental lock. They are kept in the record and come back in the login's "setting". The lock's password is
// kept as a SHA-256 hash; setting it needs the two entries to match, and removing it or checking it needs the
// same password again.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using President;

namespace ServerStandIn {
	static class SettingEndpoints {
		public static void Register(GameServer server, Dictionary<string, Func<Call, object>> map) {
			map["/ajax/user-settings/set-push"] = call => Set(server, call, r => r.enablePush = call.Bool("enable"));
			map["/ajax/user-settings/set-push-pvp"] = call => Set(server, call, r => r.enablePushPvp = call.Bool("enable"));
			map["/ajax/user-settings/set-in-app-notification"] = call => Set(server, call, r => r.enableInAppNotification = call.Bool("enable"));
			map["/ajax/user-settings/set-language"] = call => {
				var language = call.Str("language");
				if (!Enum.TryParse(language, out President.Language _)) throw new CallError(ErrorType.WARNING, "There is no language " + language + ".");
				server.records.Update(call.Player(), r => r.language = language);
				return ApiTable.EmptyTree(call.entry.responseType);
			};

			map["/ajax/user-settings/set-password"] = call => {
				var player = call.Player();
				var password = call.Str("password");
				if (string.IsNullOrEmpty(password) || password != call.Str("confirmPassword")) return Result(false, "ERR_PASSWORD_INVALID");
				server.records.Update(player, r => r.parentalPassword = Hash(password));
				return Result(true, null);
			};
			map["/ajax/user-settings/reset-password"] = call => {
				var player = call.Player();
				if (!Matches(player, call.Str("password"))) return Result(false, "ERR_PASSWORD_NOT_SAME");
				server.records.Update(player, r => r.parentalPassword = null);
				return Result(true, null);
			};
			map["/ajax/user-settings/check-password"] = call => {
				var player = call.Player();
				return Matches(player, call.Str("password")) ? Result(true, null) : Result(false, "ERR_PASSWORD_NOT_SAME");
			};
		}

		// The record's settings, into the login's SettingModel.
		public static void Setting(PlayerRecord player, Dictionary<string, object> setting) {
			setting["enablePush"] = player.enablePush;
			setting["enablePushPvp"] = player.enablePushPvp;
			setting["enableInAppNotification"] = player.enableInAppNotification;
			setting["enableSecurity"] = player.parentalPassword != null;
			// The accounts linked to the player.
			setting["google"] = player.accounts.ContainsKey("google");
			setting["gameCenter"] = player.accounts.ContainsKey("game-center");
			setting["facebook"] = player.accounts.ContainsKey("facebook");
			if (player.email != null) setting["email"] = player.email;
		}

		static object Set(GameServer server, Call call, Action<PlayerRecord> change) {
			server.records.Update(call.Player(), change);
			return PlainTree.Dic();
		}

		static bool Matches(PlayerRecord player, string password) {
			return player.parentalPassword != null && !string.IsNullOrEmpty(password) && player.parentalPassword == Hash(password);
		}

		public static string Hash(string password) {
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
		}

		// SuccessModel.
		static object Result(bool success, string reason) {
			return PlainTree.Dic("success", success ? 1L : 0L, "reason", reason ?? "");
		}
	}
}
