// Jobs at the table: chat (J53), gifts (J54), tip the dealer (J55), change the dealer (J56), another
// player's profile (J57), and sharing an invite (J22) and a screenshot (J62); sharing a level-up
// and an achievement is with the hand, which earns them. A second player, when one is needed, is a
// raw connection to the game server.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	public class TableSocialTests {
		static GameManager GM { get { return GameManager.Instance; } }

		[Fact]
		public void Chat() {
			using (Harness h = new Harness())
			using (RawClient other = new RawClient()) {
				Player friend = SitTogether(h, other);
				// Typed: the own line shows at once, goes into the history, and reaches the other player.
				h.Click("GameplayScreen(Clone)/TopBarCont/RightAnchor/ChatBtn GameplayActionCtrl");
				Assert.True(h.StepUntil(() => h.Find("ChatPanel(Clone)") != null, 5));
				Assert.Equal("", h.Run("type GameplayScreen(Clone)/ChatPanel(Clone)/ChatInput Hello table"));
				Assert.Contains("HELLO TABLE", h.Label("GameplayScreen(Clone)/ChatPanel(Clone)/ChatMessagesScroller/ChatMessages"));
				Assert.Equal("Hello table", (string)other.WaitFor("chat", h)["msg"]);
				Assert.True(h.StepUntil(() => h.Gone("ChatPanel(Clone)"), 5), "the panel stays open");

				// The other player's line (an accented letter is two bytes): the bubble (named after the sender, placed by his seat), and the history.
				other.Send("{\"event\":\"chat\",\"msg\":\"Hi café\"}");
				Assert.True(h.StepUntil(() => GM.ChatList.Count == 2, 5), "the message never came");
				GameObject bubble = h.Find("GameplayScreen(Clone)/" + friend.tpId);
				Assert.Equal("HI CAFÉ", bubble.transform.FindChild("Label").GetComponent<UILabel>().text);

				// Quick chat, with the history shown once each.
				h.Run("click GameplayScreen(Clone)/TopBarCont/RightAnchor/ChatBtn GameplayActionCtrl");
				Assert.True(h.StepUntil(() => h.Find("ChatPanel(Clone)") != null, 5));
				h.StepUntil(() => false, 0.2);
				string history = h.Label("GameplayScreen(Clone)/ChatPanel(Clone)/ChatMessagesScroller/ChatMessages");
				Assert.Equal(1, Count(history, "HELLO TABLE"));
				Assert.Equal(1, Count(history, "HI CAFÉ"));
				Assert.Equal("", h.Run("click \"GameplayScreen(Clone)/ChatPanel(Clone)/QuickChatScroller/Good Game/QuickChatDynamicBtn\""));
				Assert.Equal("GOOD GAME", (string)other.WaitFor("chat", h)["msg"]);
			}
		}

		[Fact]
		public void ChatEmptyTextRefused() {
			using (Harness h = new Harness()) {
				AtTable(h);
				h.Run("click GameplayScreen(Clone)/TopBarCont/RightAnchor/ChatBtn GameplayActionCtrl");
				Assert.True(h.StepUntil(() => h.Find("ChatPanel(Clone)") != null, 5));
				Assert.Equal("", h.Run("type GameplayScreen(Clone)/ChatPanel(Clone)/ChatInput"));
				h.StepUntil(() => false, 0.5);
				Assert.Empty(GM.ChatList);
				Assert.True(h.Find("ChatPanel(Clone)") != null, "the panel closed");
			}
		}

		[Fact]
		public void SendGift() {
			using (Harness h = new Harness()) {
				Player other = AtTable(h);
				string seat = Seats(h).GetVisibleSeatName(other.tpId);
				string mine = Seats(h).GetVisibleSeatName(GM.player.tpId);
				long before = GM.player.chipsBal;
				// From the gift icon at the other player's seat: the panel lists the gifts with their costs.
				h.Click("GameplayScreen(Clone)/Table/" + seat + "/PlayingState/BlindState/GiftIcon PlayerOptHandler");
				Assert.True(h.StepUntil(() => h.Find("GiftPanel(Clone)") != null, 5));
				h.StepUntil(() => false, 0.2);
				Assert.Equal("200", h.Label("GameplayScreen(Clone)/GiftPanel(Clone)/GiftScrollPanel/Grid/Item2/RsLabel"));
				h.Click("GameplayScreen(Clone)/GiftPanel(Clone)/GiftScrollPanel/Grid/Item2");
				// It flies from seat to seat, then shows at the receiver; the cost is taken.
				Assert.True(h.StepUntil(() => h.Find(mine + "TO" + seat) != null, 5), "no gift in flight");
				GameObject arrived = h.Find("GameplayScreen(Clone)/Table/" + seat + "/PlayingState/BlindState/GiftSprite");
				Assert.True(h.StepUntil(() => h.Gone(mine + "TO" + seat), 5), "the gift never arrived");
				Assert.True(arrived.activeSelf);
				Assert.Equal("2", arrived.GetComponent<UISprite>().spriteName);
				Assert.Equal(before - 200, GM.player.chipsBal);
				Assert.Equal(GM.GetFormatedChips(before - 200), h.Label("GameplayScreen(Clone)/TopBarCont/CenterAnchor/ChipsDetail/Balance"));
			}
		}

		[Fact]
		public void GiftVipOnlyForNonVip() {
			using (Harness h = new Harness()) {
				Player other = AtTable(h);
				string seat = Seats(h).GetVisibleSeatName(other.tpId);
				h.Run("click GameplayScreen(Clone)/Table/" + seat + "/PlayingState/BlindState/GiftIcon PlayerOptHandler");
				Assert.True(h.StepUntil(() => h.Find("GiftPanel(Clone)") != null, 5));
				h.StepUntil(() => false, 0.2);
				Assert.True(h.Find("GameplayScreen(Clone)/GiftPanel(Clone)/GiftScrollPanel/Grid/Item10/VipOnly").activeSelf);
				h.Click("GameplayScreen(Clone)/GiftPanel(Clone)/GiftScrollPanel/Grid/Item10");
				h.StepUntil(() => false, 1);
				Assert.True(h.Gone(Seats(h).GetVisibleSeatName(GM.player.tpId) + "TO" + seat), "a gift flew");
				Assert.NotEqual("10", other.currentGift);
				Assert.True(h.Find("GiftPanel(Clone)") != null, "the panel closed");
			}
		}

		[Fact]
		public void TipDealer() {
			using (Harness h = new Harness()) {
				// The tip button shows while the turns are played (the boot is paid by then).
				AtTable(h, 1f);
				Assert.True(h.StepUntil(() => h.Shown("GameplayScreen(Clone)/TipBtn"), 30), "no tip button");
				long before = GM.player.chipsBal;
				h.Click("GameplayScreen(Clone)/TipBtn OnDealerSelection");
				Assert.True(h.StepUntil(() => GM.player.chipsBal < before, 5), "no tip taken");
				// A thank-you line of the dealer at the top, naming the tipper where the line has a name.
				Assert.Contains(h.Label("GameplayScreen(Clone)/MsgPopup(Clone)/Label"),
					GM.DealerChatMessages.OnDealerTip.Select(t => t.Replace("%NAME", GM.player.name).ToUpper()));
				Assert.Equal(GM.GetFormatedChips(GM.player.chipsBal), h.Label("GameplayScreen(Clone)/TopBarCont/CenterAnchor/ChipsDetail/Balance"));
			}
		}

		[Fact]
		public void ChangeDealer() {
			using (Harness h = new Harness()) {
				AtTable(h);
				long before = GM.player.chipsBal;
				h.Click("GameplayScreen(Clone)/DealerTexture OnDealerSelection");
				Assert.True(h.StepUntil(() => h.Find("DealerPanel(Clone)") != null, 5));
				h.StepUntil(() => false, 0.2);
				// Another dealer than the table's (picking the current one does nothing).
				string id = GM.table.dealerId == "3" ? "4" : "3";
				long cost = id == "3" ? 2500 : 5000;
				Assert.Equal(GM.GetFormatedChips(cost), h.Label("GameplayScreen(Clone)/DealerPanel(Clone)/DealerScrollPanel/Dealer" + id + "/CostLabel"));
				h.Click("GameplayScreen(Clone)/DealerPanel(Clone)/DealerScrollPanel/Dealer" + id);
				Assert.True(h.StepUntil(() => GM.table.dealerId == id, 5), "the dealer did not change");
				Assert.Equal("Dealer/" + id, h.Find("GameplayScreen(Clone)/DealerTexture").GetComponent<UITexture>().mainTexture.name);
				Assert.Equal(before - cost, GM.player.chipsBal);
				Assert.True(h.StepUntil(() => h.Gone("DealerPanel(Clone)"), 5), "the panel stays open");
			}
		}

		[Fact]
		public void OtherPlayersProfile() {
			using (Harness h = new Harness()) {
				Player other = AtTable(h);
				string seat = Seats(h).GetVisibleSeatName(other.tpId);
				h.Click("GameplayScreen(Clone)/Table/" + seat);
				Assert.True(h.StepUntil(() => h.Label("GameplayScreen(Clone)/ProfilePanel(Clone)/ProfileInfo/NameVAL") != "", 5), "no profile");
				Assert.Equal(other.name.ToUpper(), h.Label("GameplayScreen(Clone)/ProfilePanel(Clone)/ProfileInfo/NameVAL"));
				Assert.Equal(GM.GetFormatedChips(other.chipsBal), h.Label("GameplayScreen(Clone)/ProfilePanel(Clone)/ProfileInfo/BalanceVal"));
				Assert.True(h.Find("GameplayScreen(Clone)/ProfilePanel(Clone)/ActionsContainer/SendMsgBtn").activeSelf);
				// Its gift button opens the gift panel for that player; its message button the chat.
				h.Click("GameplayScreen(Clone)/ProfilePanel(Clone)/ActionsContainer/GiftBtn ProfileActionCtrl");
				Assert.True(h.StepUntil(() => h.Find("GiftPanel(Clone)") != null, 5));
				Assert.Equal(other.tpId, h.Find("GiftPanel(Clone)").GetComponent<GiftPanelCtrl>().SendGiftTo);
				h.Run("click GameplayScreen(Clone)/Table/" + seat);
				Assert.True(h.StepUntil(() => h.Label("GameplayScreen(Clone)/ProfilePanel(Clone)/ProfileInfo/NameVAL") != "", 5));
				h.Click("GameplayScreen(Clone)/ProfilePanel(Clone)/ActionsContainer/SendMsgBtn ProfileActionCtrl");
				Assert.True(h.StepUntil(() => h.Find("ChatPanel(Clone)") != null, 5));
			}
		}

		[Fact]
		public void ShareInvite() {
			using (Harness h = new Harness()) {
				AtTable(h);
				OpenInvitePanel(h);
				using (Device device = new Device()) {
					h.Click("GameplayScreen(Clone)/InvitePanel(Clone)/WhatsappBtn InviteOptCtrl");
					Assert.Contains("open URL whatsapp://send?text=" + WWW.EscapeURL(GM.config.inv_tbl_gn + GM.table.id), device.Text);
					h.Click("GameplayScreen(Clone)/InvitePanel(Clone)/TwitterBtn InviteOptCtrl");
					Assert.Contains("open URL https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(GM.config.inv_tbl_gn + GM.table.id), device.Text);
					// Facebook, once the account is linked (the SDK signs in).
					Facebook.Unity.FB.LogInWithReadPermissions();
					h.Click("GameplayScreen(Clone)/InvitePanel(Clone)/FacebookBtn InviteOptCtrl");
					Assert.Contains("open URL https://www.facebook.com/sharer/sharer.php?quote=" + WWW.EscapeURL(GM.config.inv_tbl_fb + GM.table.id), device.Text);
				}
				Facebook.Unity.FB.LogOut();
			}
		}

		[Fact]
		public void InviteFacebookNotLinked() {
			using (Harness h = new Harness()) {
				Facebook.Unity.FB.LogOut();
				AtTable(h);
				OpenInvitePanel(h);
				using (Device device = new Device()) {
					h.Click("GameplayScreen(Clone)/InvitePanel(Clone)/FacebookBtn InviteOptCtrl");
					Assert.Equal("Link your Facebook account in settings to invite FB friends!", h.Label("MessagePopup(Clone)/MsgLabel"));
					Assert.DoesNotContain("open URL", device.Text);
				}
			}
		}

		[Fact]
		public void ShareScreenshot() {
			using (Harness h = new Harness()) {
				AtTable(h);
				using (Device device = new Device()) {
					h.Click("GameplayScreen(Clone)/TopBarCont/RightAnchor/CameraBtn GameplayActionCtrl");
					h.StepUntil(() => device.Text.Contains("open URL"), 5);
					Assert.Contains("screenshot screenshot.png", device.Text);
					Assert.Contains("android.intent.action.SEND", device.Text);
					Assert.Contains(WWW.EscapeURL(GM.config.app_tag + " " + GM.config.inv_game), device.Text);
				}
			}
		}

		// Helpers

		/// <summary>Signed in (a new guest), at a table with another player seated; returns that player.</summary>
		static Player AtTable(Harness h, float speed = 0.01f) {
			// The hand is not these jobs': its rounds are held back so that no boot moves the chips.
			GameServer.GameTable.Speed = speed;
			Assert.True(h.StepUntil(() => h.Find("LobbyScreen(Clone)") != null, 30), "no lobby");
			JoinTable(h);
			Assert.True(h.StepUntil(() => h.Find("GameplayScreen(Clone)") != null, 10), "no table");
			Player other = null;
			Assert.True(h.StepUntil(() => (other = Others().FirstOrDefault()) != null && Seats(h).GetVisibleSeatName(other.tpId) != null, 20), "nobody else at the table");
			return other;
		}

		/// <summary>At a table with the raw client seated too; returns the raw client's seat.</summary>
		static Player SitTogether(Harness h, RawClient other) {
			AtTable(h);
			string id = other.SignIn(h).Id;
			other.Send("{\"event\":\"join_custom\",\"table_id\":\"" + GM.table.id + "\"}");
			Player seat = null;
			Assert.True(h.StepUntil(() => (seat = Others().FirstOrDefault(p => p.tpId == id)) != null && Seats(h).GetVisibleSeatName(id) != null, 10), "the other player did not sit");
			return seat;
		}

		static IEnumerable<Player> Others() {
			return GM.table.players.Where(p => p != null && p.tpId != GM.player.tpId);
		}

		static void JoinTable(Harness h) {
			h.Click("LobbyScreen(Clone)/ModeCont/ClassicMode GameModeCtrl");
			h.StepUntil(() => h.Find("BootSelectionPanel") != null, 5);
			h.Click("BootSelectionPanel/Boot1 BootSelectionPanelCtrl");
		}

		static void OpenInvitePanel(Harness h) {
			h.Click("GameplayScreen(Clone)/TopBarCont/RightAnchor/InviteBtn GameplayActionCtrl");
			// An invite tile of the friends list (padded up to seven places).
			string tile = "GameplayScreen(Clone)/SultanInvite/FriendDetailCont/NotInTop100/GlobalScroller/InvitePlayer(Clone)";
			Assert.True(h.StepUntil(() => h.Find("SultanInvite") != null && h.Find(tile) != null, 5), "no invite tile");
			h.Click(tile);
			Assert.True(h.StepUntil(() => h.Find("InvitePanel(Clone)") != null, 5), "no invite panel");
		}

		static GameTableCtrl Seats(Harness h) {
			return h.Find("GameplayScreen(Clone)/Table").GetComponent<GameTableCtrl>();
		}

		static int Count(string text, string part) {
			int n = 0;
			for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1)) n++;
			return n;
		}
	}
}
