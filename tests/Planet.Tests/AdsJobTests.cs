using System.IO;
using Xunit;

namespace Planet.Tests {
	public class AdsJobTests {
		// Ads: they run for a signed-in account, so the player logs in on the stand-in server. The ads configuration
		// cannot be fetched, and the game falls back to its bundled DefaultAdsConfiguration.xml: the session starts and
		// preloads a fullscreen ad, and the main menu asks for the top banner each time it shows. The ad stand-ins never
		// fill, and the menu goes on: the store, which shows no ads, drops the banner's strip that the menu keeps, and
		// Back returns to the menu, which takes the strip again.
		[Fact]
		public void The_bundled_ads_configuration_is_used_and_a_banner_that_meets_no_fill_leaves_the_menu_working ()
		{
			using (var server = new StandInServer (47300)) {
				string data = PlayerRunner.NewDataDir ();
				string output = PlayerRunner.Run (data, "log on\n" + server.SelectServer +
					"tap UI Root/ModalWindowsPanel/DailyBonusWindow/NegativeButton\n" +
					"tap UI Root/MainMenu/MainMenu/Buttons/Store\nwait 900 UI Root/Shared/Store/BackButton\n" +
					"show UI Root/Shared/AdsTools\n" +
					"tap UI Root/Shared/Store/BackButton\nwait 900 UI Root/MainMenu/MainMenu/Buttons/Store\n" +
					"show UI Root/Shared/AdsTools\n" +
					"show UI Root/MainMenu/MainMenu/Buttons/Store", "--development").Replace ("\r", "");

				Assert.Contains ("Using default one from DefaultAdsConfiguration.xml", output);
				Assert.DoesNotContain ("Default configuration can't be parsed too", output);
				// The failed loads the ad stand-ins answer pass through the game's ads code without an exception.
				Assert.DoesNotContain ("at Planet.Ads.", output);
				string[] strip = output.Split (new[] { "UI Root/Shared/AdsTools\n" }, System.StringSplitOptions.None);
				Assert.Equal (3, strip.Length);
				Assert.StartsWith ("  Background [UISprite sprite= disabled]\n", strip[1]);
				Assert.StartsWith ("  Background [UISprite sprite=]\n", strip[2]);
				Assert.Contains ("UI Root/MainMenu/MainMenu/Buttons/Store [UISprite", output);
				// Each banner request the menu made under the bundled configuration is counted in the kept options.
				Assert.Matches ("\ni\tBannerAdsCallsCount\t[1-9]", File.ReadAllText (Path.Combine (data, "PlayerPrefs.txt")));
			}
		}
	}
}
