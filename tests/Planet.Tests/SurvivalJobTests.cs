using System.IO;
using System.Text.RegularExpressions;
using LibNbt;
using LibNbt.Tags;
using Planet.Tools.Map;
using Xunit;

namespace Planet.Tests {
	public class SurvivalJobTests {
		// The HUD and the stats: in a new survival world the HUD becomes ready without an exception, with the
		// hotbar's nine buttons; the player's updates (effects, health, the server's breathing and hunger) come one
		// stat at a time, and the HUD keeps full life and full hunger.
		[Fact]
		public void A_new_survival_world_s_hud_becomes_ready_and_shows_full_life_and_hunger ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), PlayerRunner.NewWorld (4) +
				"wait 400\n" +
				"show UI Root/Game/HUD\n" +
				"show UI Root/Game/Toolbox/Hotbar/InnerBackground");

			Assert.DoesNotContain ("HUDControllerOnReady", output);
			Assert.Contains ("\n  0008\n", output);
			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/life-full").Count);
			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/eat-full").Count);
		}

		// Mobs: the world's generator brings mobs near the player, and their AI runs without failing.
		[Fact]
		public void Mobs_appear_in_a_survival_world ()
		{
			// Where and when the first mobs come is random: the player looks four times, each just after one of the
			// generator's creature rounds (every 400 ticks, 1200 frames, from the world's load).
			string look = "wait 1200\nshow Entities/Mobs\n";
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), PlayerRunner.NewWorld (4) + "wait 400\n" + look + look + look + look);

			// A mob right under Entities/Mobs shows with its place: "  Cow at (x, y, z)".
			Assert.Matches ("\n  \\w+ at \\(", output);
			Assert.DoesNotContain ("StackOverflow", output);
			Assert.DoesNotContain ("Type is not available", output);
		}

		// Environment: a world saved at dusk (level.dat's Time 13400) in the rain comes back raining, and night
		// falls: the sun sets and the moon rises.
		[Fact]
		public void A_world_saved_at_dusk_in_the_rain_rains_and_turns_to_night ()
		{
			string data = PlayerRunner.NewDataDir ();
			PlayerRunner.Run (data, PlayerRunner.NewWorld (4) + "wait 200\n" +
				"tap UI Root/Game/HUD/TopButtons/MenuButton\n" +
				"wait 10\n" +
				"tap UI Root/Game/Windows/GameMenu/Content/8.QuitButton\n" +
				"wait 60");
			string level = Path.Combine (data, "Saved", "Survival", "Alpha", "level.dat");
			var processor = new NbtFileProcessor ();
			using (var stream = File.OpenRead (level))
				processor.LoadFile (stream, true, Vector2i.Zero);
			var file = processor.NbtFiles[Vector2i.Zero];
			file.Query<NbtLong> ("//Data/Time").Value = 13400;
			file.Query<NbtByte> ("//Data/Weather").Value = 2;
			file.Query<NbtInt> ("//Data/WeatherTicks").Value = 100000;
			processor.SaveCompressedFile (level);

			string output = PlayerRunner.Run (data, PlayerRunner.ToMainMenu +
				"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
				"wait 10\n" +
				"tap UI Root/MainMenu/Singleplayer/ScrollBar/00000\n" +
				"wait 200\n" +
				"show ActiveGameObject/Sky\n" +
				"show Precipitation\n" +
				"wait 300\n" +
				"show ActiveGameObject/Sky");

			string[] skies = output.Replace ("\r", "").Split (new[] { "ActiveGameObject/Sky\n" }, System.StringSplitOptions.None);
			Assert.Equal (3, skies.Length);
			// Each object right under a path outside UI Root shows with its place: "  Sun at (x, y, z)".
			Assert.Matches ("Precipitation\n(  .*\n)*  Rain ", skies[1]);
			Assert.StartsWith ("  Sun ", skies[1]);
			Assert.DoesNotMatch ("(^|\n)  Sun ", skies[2]);
			Assert.Matches ("\n  Moon ", skies[2]);
		}
	}
}
