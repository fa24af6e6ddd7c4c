using System;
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
		// stat at a time, and the HUD keeps full life and full hunger. The game menu, opened from the HUD, closes on
		// Escape (a key's release is read on the frame it comes, so a few frames settle it).
		[Fact]
		public void A_new_survival_world_s_hud_becomes_ready_and_shows_full_life_and_hunger ()
		{
			string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), PlayerRunner.NewWorld (4) +
				"wait 300\n" +
				"show UI Root/Game/HUD\n" +
				"show UI Root/Game/Toolbox/Hotbar/InnerBackground\n" +
				"tap UI Root/Game/HUD/TopButtons/MenuButton\n" +
				"wait 900 UI Root/Game/Windows/GameMenu/Content/9.BackToGameButton\n" +
				"key Escape 2\nwait 5\n" +
				"show UI Root/Game/Windows");

			Assert.DoesNotContain ("HUDControllerOnReady", output);
			Assert.Contains ("\n  0008\n", output);
			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/life-full").Count);
			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/eat-full").Count);
			Assert.DoesNotContain ("\n  GameMenu\n", output.Replace ("\r", ""));
		}

		// Loads the first saved survival world from the main menu; what the world shows first is for the caller to
		// wait for (PlayerRunner.WorldLoaded when it is the HUD).
		internal const string LoadWorld = PlayerRunner.ToMainMenu +
			"tap UI Root/MainMenu/MainMenu/Select/List/Items/4\n" +
			"wait 900 UI Root/MainMenu/Singleplayer/ScrollBar/00000\n" +
			"tap UI Root/MainMenu/Singleplayer/ScrollBar/00000\n";

		// Changes a saved world's level.dat.
		internal static void EditLevel (string world, Action<NbtFile> edit)
		{
			string level = Path.Combine (world, "level.dat");
			var processor = new NbtFileProcessor ();
			using (var stream = File.OpenRead (level))
				processor.LoadFile (stream, true, Vector2i.Zero);
			edit (processor.NbtFiles[Vector2i.Zero]);
			processor.SaveCompressedFile (level);
		}

		// Leaves the world through the game menu, which saves it: the world is saved when the game leaves the map, and
		// the map's leaving then brings back the main menu.
		internal const string LeaveWorld =
			"tap UI Root/Game/HUD/TopButtons/MenuButton\n" +
			"wait 900 UI Root/Game/Windows/GameMenu/Content/8.QuitButton\n" +
			"tap UI Root/Game/Windows/GameMenu/Content/8.QuitButton\n" +
			"wait 1800 UI Root/MainMenu/MainMenu";

		// A new world of the menu's mode (4 survival, 5 creative) made anew from a known seed, 760, with the player at
		// (-16.5, 72, 63.5) on flat grass (ground at y 71), facing north: the world is made and left, its level.dat
		// gets the seed and the place, and its chunks are removed, to be made again from that seed when it is loaded.
		internal static string KnownWorld (string data, int mode)
		{
			PlayerRunner.Run (data, PlayerRunner.NewWorld (mode) + LeaveWorld);
			string world = Path.Combine (data, "Saved", mode == 4 ? "Survival" : "Creative", "Alpha");
			EditLevel (world, file => {
				file.Query<NbtInt> ("//Data/RandomSeed").Value = 760;
				var pos = file.Query<NbtList> ("//Data/Player/Pos").Tags;
				((NbtFloat) pos[0]).Value = -16.5f;
				((NbtFloat) pos[1]).Value = 72f;
				((NbtFloat) pos[2]).Value = 63.5f;
			});
			foreach (string region in Directory.GetFiles (Path.Combine (world, "region")))
				File.Delete (region);
			File.Delete (Path.Combine (world, "saved.chk"));
			return world;
		}

		// Mobs: the world's generator brings mobs into the world, their AI runs without failing, and the world keeps
		// them when it is left. Where mobs come depends on the land (a world of sea has none), so the world is the known
		// one, with the player on land; mobs come in the generator's rounds (creatures every 400 ticks, 1200 frames),
		// and many stand too far to be seen, so the test waits three rounds and reads the mobs that the world saved
		// with its chunks.
		[Fact]
		public void Mobs_appear_in_a_survival_world ()
		{
			string data = PlayerRunner.NewDataDir ();
			string world = KnownWorld (data, 4);

			string output = PlayerRunner.Run (data, LoadWorld + PlayerRunner.WorldLoaded + "wait 4000\n" + LeaveWorld);

			int mobs = 0;
			foreach (string region in Directory.GetFiles (Path.Combine (world, "region"))) {
				var processor = new NbtFileProcessor ();
				using (var stream = File.OpenRead (region))
					processor.LoadFile (stream, false);
				foreach (NbtFile chunk in processor.NbtFiles.Values)
					mobs += chunk.Query<NbtList> ("//Level/Entities").Tags.Count;
			}
			Assert.True (mobs > 0, output);
			Assert.DoesNotContain ("StackOverflow", output);
			Assert.DoesNotContain ("Type is not available", output);
		}

		// Environment: a world saved at dusk (level.dat's Time 13400) in the rain comes back raining, and night
		// falls: the sun sets and the moon rises.
		[Fact]
		public void A_world_saved_at_dusk_in_the_rain_rains_and_turns_to_night ()
		{
			string data = PlayerRunner.NewDataDir ();
			PlayerRunner.Run (data, PlayerRunner.NewWorld (4) + LeaveWorld);
			EditLevel (Path.Combine (data, "Saved", "Survival", "Alpha"), file => {
				file.Query<NbtLong> ("//Data/Time").Value = 13400;
				file.Query<NbtByte> ("//Data/Weather").Value = 2;
				file.Query<NbtInt> ("//Data/WeatherTicks").Value = 100000;
			});

			string output = PlayerRunner.Run (data, LoadWorld + PlayerRunner.WorldLoaded +
				"wait 900 Precipitation/Rain\n" +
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
