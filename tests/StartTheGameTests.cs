// Job: start the game (LoadingScreenController.Start): splash, then the loading part with the
// spinning preloader and the rotating loading text.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {
	public class StartTheGameTests {
		[Fact]
		public void StartTheGame() {
			using (Harness h = new Harness()) {
				// Frames run as fast as they can here: the sign-in, which replaces this screen with the
				// lobby, takes real time.
				Assert.True(h.StepUntil(() => h.Find("LoadingScreen(Clone)") != null, 5, 0f), "no loading screen");
				GameObject screen = h.Find("LoadingScreen(Clone)");

				// The splash textures (the logo and its text) show after 1 s.
				h.StepTo(0.9f);
				Assert.DoesNotContain(Splash(screen), t => t.gameObject.activeSelf);
				h.StepTo(1.05f);
				Assert.Equal(2, Splash(screen).Count(t => t.gameObject.activeSelf));
				Assert.False(screen.transform.FindChild("GameCont").gameObject.activeSelf);

				// At 4 s the loading part replaces them; the preloader spins from 4.2 s.
				h.StepTo(4.3f);
				Assert.True(screen.transform.FindChild("GameCont").gameObject.activeSelf);
				Assert.DoesNotContain(Splash(screen), t => t.gameObject.activeSelf);
				Assert.True(screen.transform.FindChild("GameCont/PreloaderTexture").GetComponent<Spin>().enabled);
				UILabel text = screen.transform.FindChild("GameCont/LoadingTxt").GetComponent<UILabel>();
				Assert.Equal("MIXING THE DRINKS", text.text);

				// Each time the fade-out tween finishes (OnFadeOutCompletion), the next line shows.
				foreach (string next in new[] { "STACKING THE CHIPS", "SHUFFLING THE CARDS" }) {
					string before = text.text;
					float lastAlpha = 1f;
					Assert.True(h.StepUntil(delegate() {
						if (screen == null || text.text != before) return true;
						lastAlpha = text.alpha;
						return false;
					}, 5, 0f), "the loading text never moved on");
					Assert.True(screen != null, "the loading screen left before its text moved on");
					Assert.Equal(next, text.text);
					Assert.True(lastAlpha < 0.25f, "the text moved on before it faded out (alpha " + lastAlpha + ")");
				}
			}
		}

		// The loading screen's two splash textures (named <Logo>LogoTexture and <Logo>TxtTexture).
		static Transform[] Splash(GameObject screen) {
			return screen.transform.Cast<Transform>()
				.Where(t => t.name.EndsWith("LogoTexture") || t.name.EndsWith("TxtTexture")).ToArray();
		}
	}
}
