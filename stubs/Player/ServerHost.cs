// Part of the stand-in for Unity's player: the game server's stand-in (stubs/Server), started in this process
// on a free loopback port with its records in the run's data folder. The game's hosts point at it
// (UNITY_STANDIN_HOST) and the game checks the server's signatures against its key (Cipher.publicKey). Each
// request it answers is one line of <data>/Server/requests.log.
using System;
using System.IO;
using ServerStandIn;

namespace PlayerStandIn
{
	static class ServerHost
	{
		public static IDisposable Start(string dataFolder)
		{
			var server = GameServer.Start(0, Path.Combine(dataFolder, "Server"));
			server.requestLog = Path.Combine(dataFolder, "Server", "requests.log");
			Environment.SetEnvironmentVariable("UNITY_STANDIN_HOST", server.host);
			President.Cipher.publicKey = server.publicKey;
			return server;
		}
	}
}
