// Stand-in for the game server: the console start. Ports from GAME_TCP_PORT (default 8007) and
// GAME_HTTP_PORT (default 8008); runs until Ctrl+C or the process is stopped.
using System;
using System.Threading;

namespace GameServer {
	public static class Program {
		public static void Main(string[] args) {
			int tcpPort = Port("GAME_TCP_PORT", 8007);
			int httpPort = Port("GAME_HTTP_PORT", 8008);
			Server server = Server.Start(tcpPort, httpPort);
			Console.WriteLine("[server] listening on 127.0.0.1:" + tcpPort + " (tcp) and 127.0.0.1:" + httpPort + " (http)");
			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
			done.WaitOne();
			server.Stop();
		}

		static int Port(string name, int def) {
			string v = Environment.GetEnvironmentVariable(name);
			int port;
			return int.TryParse(v, out port) ? port : def;
		}
	}
}
