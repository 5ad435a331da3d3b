// Part of the stand-in for Unity's player: the game server's stand-in (stubs/Server), started in this process
// on a free loopback port with its records in the run's data folder. The game's hosts point at it
// (UNITY_STANDIN_HOST) and the game checks the server's signatures against its key (Cipher.publicKey). Each
// request it answers is one line of <data>/Server/requests.log; its host and key are written to <data>/Server/host.txt.
using System;
using System.IO;
using ServerStandIn;

namespace PlayerStandIn
{
	static class ServerHost
	{
		public static IDisposable Start(string dataFolder)
		{
			// A second player in the same world: <data>/Server/join.txt names the data folder of a running player,
			// whose server this run uses instead of starting its own.
			var join = Path.Combine(dataFolder, "Server", "join.txt");
			if (File.Exists(join))
			{
				var other = File.ReadAllLines(Path.Combine(File.ReadAllText(join).Trim(), "Server", "host.txt"));
				Environment.SetEnvironmentVariable("UNITY_STANDIN_HOST", other[0]);
				President.Cipher.publicKey = other[1];
				return null;
			}
			var server = GameServer.Start(0, Path.Combine(dataFolder, "Server"));
			server.requestLog = Path.Combine(dataFolder, "Server", "requests.log");
			File.WriteAllLines(Path.Combine(dataFolder, "Server", "host.txt"), new[] { server.host, server.publicKey });
			Environment.SetEnvironmentVariable("UNITY_STANDIN_HOST", server.host);
			President.Cipher.publicKey = server.publicKey;
			return server;
		}
	}
}
