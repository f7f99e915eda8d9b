// Test harness: each test gets a temporary PLAYER_PREFS file, a fresh engine, the game server
// stand-in running in the process, the first scene loaded, and a player to click, type and read.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine is one global player loop, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	public sealed class Harness : IDisposable {
		public readonly UnityPlayer.Player Player = new UnityPlayer.Player();
		readonly string prefs;
		public readonly GameServer.Server Server;

		public Harness() {
			prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
			Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
			Engine.Reset();
			Server = StartServer();
			GameScene.Load();
		}

		// The client's port is fixed (8007): wait until a server of another run lets the ports go.
		static GameServer.Server StartServer() {
			Stopwatch clock = Stopwatch.StartNew();
			while (true) {
				try {
					if (Free(8007) && Free(8008)) return GameServer.Server.Start();
				} catch (Exception) when (clock.Elapsed.TotalSeconds < 120) {
				}
				if (clock.Elapsed.TotalSeconds > 120) throw new InvalidOperationException("ports 8007/8008 stay in use");
				System.Threading.Thread.Sleep(500);
			}
		}

		static bool Free(int port) {
			try {
				TcpListener probe = new TcpListener(IPAddress.Loopback, port);
				probe.Start();
				probe.Stop();
				return true;
			} catch (SocketException) {
				return false;
			}
		}

		/// <summary>Seconds on the player's clock.</summary>
		public float Time { get { return UnityEngine.Time.time; } }

		/// <summary>
		/// Steps frames of 1/30 s until cond holds; false when realSeconds of real time ran out first.
		/// The player's clock runs at most speed times as fast as real time (0: as fast as frames
		/// run), so that the server's replies arrive after a likely game time.
		/// </summary>
		public bool StepUntil(Func<bool> cond, double realSeconds, float speed = 10f) {
			Stopwatch clock = Stopwatch.StartNew();
			double played = 0;
			while (!cond()) {
				double now = clock.Elapsed.TotalSeconds;
				if (now > realSeconds) return false;
				if (speed > 0f && played / speed > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(played / speed - now));
				Engine.Step(1f / 30f);
				played += 1f / 30f;
			}
			return true;
		}

		/// <summary>Steps frames until the player's clock reads that many seconds.</summary>
		public void StepTo(float seconds) {
			while (Time + 1e-4f < seconds) Engine.Step(1f / 30f);
		}

		/// <summary>The object at PATH (see Player), or null when its first name is not shown.</summary>
		public GameObject Find(string path) {
			string error;
			return UnityPlayer.Player.Resolve(path, out error);
		}

		public string Run(string command) { return Player.Run(command); }

		/// <summary>A click (PATH, then the component when named) that the player takes.</summary>
		public void Click(string command) { Assert.Equal("", Run("click " + command)); }

		public void Wait(float seconds) { StepTo(Time + seconds); }

		/// <summary>The text of the UILabel at PATH.</summary>
		public string Label(string path) { return Find(path).GetComponent<UILabel>().text; }

		/// <summary>Active, whether the code made it or a lookup did (a part of the prefab).</summary>
		public bool Shown(string path) {
			GameObject go = Find(path);
			return !ReferenceEquals(go, null) && go.activeInHierarchy;
		}

		/// <summary>Not there (an object a lookup made compares equal to null).</summary>
		public bool Gone(string path) { return Find(path) == null; }

		const string Lobby = "LobbyScreen(Clone)";

		public void OpenSettings() {
			Click(Lobby + "/RightAnchor/SettingsBtn GameModeCtrl");
			Wait(0.5f);
		}

		/// <summary>The guest in the lobby links Facebook from the settings, which are closed again.</summary>
		public void LinkFacebook() {
			OpenSettings();
			Click(Lobby + "/SettingPanel(Clone)/FbBtn SettingOptCtrl");
			Assert.True(StepUntil(() => GameManager.Instance.player.regType == 2, 20), "no link reply");
			Click(Lobby + "/SettingPanel(Clone)/CloseBtnTexture SettingOptCtrl");
			Assert.True(StepUntil(() => Gone(Lobby + "/SettingPanel(Clone)"), 20), "settings stayed open");
		}

		public void Dispose() {
			Server.Stop();
			GameServer.GameTable.Speed = 1f;
			Engine.Reset();
			File.Delete(prefs);
		}
	}

	// An environment setting for the stand-ins, restored afterwards.
	public sealed class Setting : IDisposable {
		readonly string name, old;
		public Setting(string name, string value) {
			this.name = name;
			old = Environment.GetEnvironmentVariable(name);
			Environment.SetEnvironmentVariable(name, value);
		}
		public void Dispose() { Environment.SetEnvironmentVariable(name, old); }
	}

	/// <summary>What the device and SDK stand-ins print while it is open.</summary>
	public sealed class Device : IDisposable {
		readonly StringWriter text = new StringWriter();
		readonly TextWriter old = Console.Out;
		public Device() { Console.SetOut(TextWriter.Synchronized(text)); }
		public string Text { get { return text.ToString(); } }
		public void Dispose() { Console.SetOut(old); }

		/// <summary>What is printed while act runs.</summary>
		public static string Printed(Action act) {
			using (Device d = new Device()) {
				act();
				return d.Text;
			}
		}
	}
}
