// Stand-in for the game's server: starts GameServer on 127.0.0.1 (port from the first argument,
// default 5080) and prints its URL.
using System;
using System.Threading;

namespace DozerServer {

	public static class Program {
		public static void Main(string[] args) {
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			GameServer server = new GameServer();
			server.Start(port);
			Console.WriteLine("DozerServer listening on " + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
