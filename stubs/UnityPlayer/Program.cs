// Stand-in for Unity's player program: loads the first scene (GameScene), runs the frames in real
// time and carries out one command a line from standard input, between frames.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityPlayer {
	public static class Program {
		public static int Main(string[] args) {
			ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
			bool inputEnded = false;
			Thread reader = new Thread(delegate() {
				string line;
				while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line);
				Volatile.Write(ref inputEnded, true);
			});
			reader.IsBackground = true;

			Player player = new Player();
			player.RealTime = true;
			GameScene.Load();
			reader.Start();

			while (true) {
				// Read the flag before emptying the queue, so no line that came before the end is left.
				bool ended = Volatile.Read(ref inputEnded);
				string command;
				while (lines.TryDequeue(out command)) {
					string output = player.Run(command);
					if (output.Length > 0) Console.WriteLine(output);
					if (player.Quit) return Exit();
				}
				if (ended) return Exit();
				player.Frame();
			}
		}

		// The socket and web threads must not keep the process alive.
		static int Exit() {
			Console.Out.Flush();
			Environment.Exit(0);
			return 0;
		}
	}
}
