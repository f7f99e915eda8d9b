// Jobs: tables (join from every door, seats, watchers, invitations, stand up, switch and leave).
using UnityEngine;
using Xunit;

namespace Tests {
	public class TablesTests {
		// Signs in as a new guest and waits for the lobby.
		static void Lobby(Harness h) {
			Assert.True(h.StepUntil(() => h.Find("LobbyScreen(Clone)") != null, 30), "no lobby");
		}

		static string Label(Harness h, string path) {
			GameObject go = h.Find(path);
			return ReferenceEquals(go, null) ? null : go.GetComponent<UILabel>().text;
		}

		// Lobby, a mode, a boot: waits for the table screen.
		static void JoinFromLobby(Harness h, string mode, string boot) {
			Lobby(h);
			Assert.Equal("", h.Run("click LobbyScreen(Clone)/ModeCont/" + mode + " GameModeCtrl"));
			h.StepUntil(() => h.Find("BootSelectionPanel") != null, 5);
			Assert.Equal("", h.Run("click BootSelectionPanel/" + boot + " BootSelectionPanelCtrl"));
			Assert.True(h.StepUntil(() => h.Find("GameplayScreen(Clone)") != null, 10), "no table screen");
			h.StepUntil(() => false, 0.3);
		}

		[Fact]
		public void J8_JoinClassicTable() {
			using (Harness h = new Harness()) {
				JoinFromLobby(h, "ClassicMode", "Boot2");
				Assert.Null(h.Find("LobbyScreen(Clone)"));
				GameManager gm = GameManager.Instance;
				Assert.Equal("Classic", gm.table.variation);
				Assert.Equal(500, gm.table.bootAmount);
				Assert.Same(gm.player, gm.table.players.Find(p => p.tpId == gm.player.tpId));
				// Player3 is me; the server-played player sits next to me.
				Assert.Equal(gm.player.name.ToUpper(), Label(h, "GameplayScreen(Clone)/Table/Player3/PlayingState/BlindState/PlayerName"));
				Assert.Equal(2, gm.table.players.Count);
				Assert.False(string.IsNullOrEmpty(Label(h, "GameplayScreen(Clone)/Table/Player4/PlayingState/BlindState/PlayerName")));
			}
		}
	}
}
