/*
 * Tests two global services. The first test fills a GameConfiguration with its defaults and sets
 * server addresses. After ProcessPostDeserialize it expects a host name to get the "en." prefix
 * once, an already prefixed host to stay as it is, a valid IPv4 address to stay bare, and
 * malformed dotted numbers to be prefixed like host names. The second test expects unknown
 * language codes to leave the current language unchanged, and a missing text to fall back to its
 * key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Planet.Enums;
using Planet.Model.View.GameConfiguration;
using Xunit;

namespace Planet.Tests {
	[Collection ("Scene")]
	public class ServicesTests {
		[Fact]
		public void A_configured_server_host_gets_the_locale_prefix_once_and_an_IPv4_address_keeps_its_form ()
		{
			var configuration = new GameConfiguration { Servers = new List<GameConfigurationServer> () };
			configuration.UseDefaults ();
			configuration.Servers[0].Address = "game.example";
			configuration.Servers[1].Address = "192.0.2.7";
			configuration.Servers.Add (new GameConfigurationServer { Id = 100, Address = "en.prefixed.example", Port = 443 });
			configuration.Servers.Add (new GameConfigurationServer { Id = 101, Address = "192.0.2.700", Port = 443 });
			configuration.Servers.Add (new GameConfigurationServer { Id = 102, Address = "192.0.2", Port = 443 });
			string data = Path.Combine (Path.GetTempPath (), "planet-services-" + Guid.NewGuid ().ToString ("N"));
			try {
				configuration.ProcessPostDeserialize (data);

				// The stand-in engine reports an English system, so the locale prefix is "en".
				Assert.Equal (new[] { "en.game.example", "192.0.2.7", "en.prefixed.example", "en.192.0.2.700", "en.192.0.2" },
					configuration.Servers.Take (2).Concat (configuration.Servers.Skip (configuration.Servers.Count - 3))
						.Select (s => s.Address).ToArray ());
			} finally {
				if (Directory.Exists (data))
					Directory.Delete (data, true);
			}
		}

		[Fact]
		public void The_text_language_follows_known_codes_only_and_a_text_without_a_sheet_shows_its_key ()
		{
			try {
				LangResources.SwitchLanguage ("ru");
				Assert.Equal (LanguageCode.RU, LangResources.CurrentLanguage);

				LangResources.SwitchLanguage ("xx");
				Assert.Equal (LanguageCode.RU, LangResources.CurrentLanguage);

				string value;
				Assert.False (LangResources.TryGet ("NoSuchText", out value, "Common"));
				Assert.Equal ("NoSuchText", LangResources.Get ("NoSuchText", "Common"));
			} finally {
				// Switches back to English so that later tests in the shared Scene collection do
				// not inherit Russian.
				LangResources.SwitchLanguage ("en");
			}
		}
	}
}
