// Stands in for Unity's player: the program that starts the game. It starts the game server's stand-in in this
// process, points the game's hosts at it, loads the "main" scene and runs frames through EngineLoop until told
// to quit. It writes each state Main enters and each panel shown to the console, and takes typed lines as
// input: the name of a command of the topmost panel's view model (or of the HUD's), or of a message its
// buttons send it, taps the button bound to it; "tap X Y" taps grid cell X,Y; "quit" ends. The engine's log
// goes to Player.log in the data folder.
//
//   dotnet run --project stubs/Player [-- --data <folder>] [--verbose]
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;

namespace PlayerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = null;
			bool verbose = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--verbose") verbose = true;
				else
				{
					Console.Error.WriteLine("usage: Player [--data <folder>] [--verbose]");
					return 2;
				}
			}

			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Add(line);
				lines.Add("quit");
			}) { IsBackground = true };
			reader.Start();

			// Ctrl-C, a termination signal or the end of the input ends the run as "quit" does.
			var stop = new Action<PosixSignalContext>(context =>
			{
				context.Cancel = true;
				lines.Add("quit");
			});
			using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
			using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);

			var session = new PlayerSession(data, Console.Out, verbose);
			try
			{
				session.Start();
				session.Run(() => lines.TryTake(out var line) ? line : null);
			}
			finally
			{
				session.Dispose();
			}
			return 0;
		}
	}
}
