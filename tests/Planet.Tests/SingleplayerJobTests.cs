using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using LibNbt;
using LibNbt.Tags;
using Planet.Tools.Map;
using Xunit;

namespace Planet.Tests {
	public class SingleplayerJobTests {
		// The ground height of each column of each chunk the world's region files keep: the highest block of the
		// terrain (stone, dirt, grass, sand, gravel, sandstone, bedrock, clay, water, ice), under plants. Columns of a
		// tree or a huge mushroom (logs, leaves, stems, caps) are left out: their trunks take the ground's place. A
		// chunk's blocks run z first, then y, then x, as in BlockAt. Each such column's chunk, x, z and ground block go
		// to top, where given.
		static Dictionary<string, int> GroundHeights (string world, System.Action<NbtFile, int, int, byte> top = null)
		{
			var ground = new HashSet<int> { 1, 2, 3, 7, 8, 9, 12, 13, 24, 79, 82, 110, 159, 172 };
			var grown = new HashSet<int> { 17, 18, 99, 100, 161, 162 };
			var heights = new Dictionary<string, int> ();
			foreach (string region in Directory.GetFiles (Path.Combine (world, "region"))) {
				var processor = new NbtFileProcessor ();
				using (var stream = File.OpenRead (region))
					processor.LoadFile (stream, false);
				foreach (NbtFile chunk in processor.NbtFiles.Values) {
					byte[] blocks = chunk.Query<NbtByteArray> ("//Level/Blocks").Value;
					string at = chunk.Query<NbtInt> ("//Level/xPos").Value + "," + chunk.Query<NbtInt> ("//Level/zPos").Value;
					for (int x = 0; x < 16; x++)
						for (int z = 0; z < 16; z++) {
							int y = 255;
							while (y > 0 && !ground.Contains (blocks[z + (y << 4) + (x << 12)]) && !grown.Contains (blocks[z + (y << 4) + (x << 12)]))
								y--;
							if (!grown.Contains (blocks[z + (y << 4) + (x << 12)])) {
								heights[at + ":" + x + "," + z] = y;
								top?.Invoke (chunk, x, z, blocks[z + (y << 4) + (x << 12)]);
							}
						}
				}
			}
			return heights;
		}

		// World generation: a world's chunks are made from the world's own seed, so chunks removed from its region
		// files and made again after loading have the ground they had. The chunks keep the biomes their terrain was made
		// with: within 3 chunks of the new world's player there is grass, and under 5% of the grass columns keep ocean
		// (0) or deep ocean (24) as their stored biome (a chunk's Biomes run z first, then x).
		[Fact]
		public void A_chunk_removed_from_the_region_file_and_loaded_again_is_the_same ()
		{
			string data = PlayerRunner.NewDataDir ();
			PlayerRunner.Run (data, PlayerRunner.NewWorld (4) + SurvivalJobTests.LeaveWorld);
			string world = Path.Combine (data, "Saved", "Survival", "Alpha");
			var level = new NbtFileProcessor ();
			using (var stream = File.OpenRead (Path.Combine (world, "level.dat")))
				level.LoadFile (stream, true, Vector2i.Zero);
			var feet = level.NbtFiles[Vector2i.Zero].Query<NbtList> ("//Data/Player/Pos").Tags;
			int px = (int) System.Math.Floor (((NbtFloat) feet[0]).Value) >> 4, pz = (int) System.Math.Floor (((NbtFloat) feet[2]).Value) >> 4;
			int grass = 0, ocean = 0;
			var before = GroundHeights (world, (chunk, x, z, block) => {
				if (block != 2 || System.Math.Abs (chunk.Query<NbtInt> ("//Level/xPos").Value - px) > 3 || System.Math.Abs (chunk.Query<NbtInt> ("//Level/zPos").Value - pz) > 3)
					return;
				grass++;
				byte biome = chunk.Query<NbtByteArray> ("//Level/Biomes").Value[x * 16 + z];
				if (biome == 0 || biome == 24)
					ocean++;
			});
			Assert.True (grass > 0 && ocean * 20 < grass, ocean + " of " + grass + " grass columns keep an ocean biome");
			foreach (string region in Directory.GetFiles (Path.Combine (world, "region")))
				File.Delete (region);
			File.Delete (Path.Combine (world, "saved.chk"));

			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld + PlayerRunner.WorldLoaded + SurvivalJobTests.LeaveWorld);

			var after = GroundHeights (world);
			int same = 0, differ = 0;
			foreach (var column in after)
				if (before.ContainsKey (column.Key)) {
					if (before[column.Key] == column.Value)
						same++;
					else
						differ++;
				}
			Assert.True (same > 256 && differ == 0, same + " same, " + differ + " differ\n" + output);
		}

		// World generation in a mesa: the known creative world made anew from seed 0, with the player above the mesa
		// plateau around (-248, -120). The mesa's surface pass covers its own columns: under 1 in 100 of the columns
		// whose stored biome is a mesa (37 to 39) are left bare stone. Its bands, from y 64 to 127, include orange stained
		// clay (159, data 1), looked for from y 80, above the shores' orange under-layers.
		[Fact]
		public void A_mesa_s_columns_are_covered_with_banded_clay ()
		{
			string data = PlayerRunner.NewDataDir ();
			string world = SurvivalJobTests.KnownWorld (data, 5);
			SurvivalJobTests.EditLevel (world, file => {
				file.Query<NbtInt> ("//Data/RandomSeed").Value = 0;
				var pos = file.Query<NbtList> ("//Data/Player/Pos").Tags;
				((NbtFloat) pos[0]).Value = -247.5f;
				((NbtFloat) pos[1]).Value = 140f;
				((NbtFloat) pos[2]).Value = -119.5f;
			});

			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld.Replace ("Items/4", "Items/5") + PlayerRunner.WorldLoaded + SurvivalJobTests.LeaveWorld);

			int mesa = 0, stone = 0, orange = 0;
			GroundHeights (world, (chunk, x, z, block) => {
				byte biome = chunk.Query<NbtByteArray> ("//Level/Biomes").Value[x * 16 + z];
				if (biome < 37 || biome > 39)
					return;
				mesa++;
				if (block == 1)
					stone++;
				byte[] blocks = chunk.Query<NbtByteArray> ("//Level/Blocks").Value, meta = chunk.Query<NbtByteArray> ("//Level/Data").Value;
				for (int y = 80; y < 128; y++)
					if (blocks[z + (y << 4) + (x << 12)] == 159 && meta[z + (y << 4) + (x << 12)] == 1)
						orange++;
			});
			Assert.True (mesa > 256 && stone * 100 < mesa, stone + " of " + mesa + " mesa columns are bare stone\n" + output);
			Assert.True (orange > 0, "no orange band in " + mesa + " mesa columns");
		}

		// The block a world's region file keeps at (x, y, z); a chunk's blocks run z first, then y, then x, as the game
		// saves them (ChunkProcessor.SaveChunks writes Chunk.Blocks' own order).
		static byte BlockAt (string world, int x, int y, int z)
		{
			var processor = new NbtFileProcessor ();
			using (var stream = File.OpenRead (Path.Combine (world, "region", "r." + (x >> 9) + "." + (z >> 9) + ".mcr")))
				processor.LoadFile (stream, false);
			foreach (NbtFile chunk in processor.NbtFiles.Values)
				if (chunk.Query<NbtInt> ("//Level/xPos").Value == x >> 4 && chunk.Query<NbtInt> ("//Level/zPos").Value == z >> 4)
					return chunk.Query<NbtByteArray> ("//Level/Blocks").Value[(z & 15) + (y << 4) + ((x & 15) << 12)];
			throw new InvalidDataException ("no chunk at " + x + "," + z);
		}

		// Digging and placing: in the known creative world, with the player on flat grass facing north, a touch held
		// while looking down ahead digs the grass there (a creative dig takes 2.2 s); turned east, a tap puts the
		// hotbar's first item, stone, on the grass beside the player; looking straight down, a tap aims at the player's
		// own cell and puts nothing. Leaving saves it all.
		[Fact]
		public void A_block_dug_and_one_placed_change_the_region_file_and_none_goes_in_the_player_s_cell ()
		{
			string data = PlayerRunner.NewDataDir ();
			string world = SurvivalJobTests.KnownWorld (data, 5);

			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld.Replace ("Items/4", "Items/5") +
				PlayerRunner.WorldLoaded +
				"drag 640 400 640 110 10\n" +
				"wait 5\n" +
				"touch 640 360 75\n" +
				"wait 10\n" +
				"drag 200 400 650 400 10\n" +
				"wait 5\n" +
				"touch 640 360 3\n" +
				"wait 10\n" +
				"drag 640 600 640 100 10\n" +
				"wait 5\n" +
				"touch 640 360 3\n" +
				"wait 10\n" +
				SurvivalJobTests.LeaveWorld);

			Assert.True (BlockAt (world, -17, 71, 64) == 0, "the grass ahead is still there\n" + output);
			Assert.Equal (1, BlockAt (world, -16, 72, 63));
			Assert.Equal (0, BlockAt (world, -17, 72, 63));
		}

		// Falling sand: in the known survival world with dirt x5 and sand x3 on the hotbar, turned east and looking down,
		// a tap puts dirt on the grass beside the player; looking up a little, a tap puts sand on the dirt; looking down
		// again, a held touch digs the dirt (1.1 s by hand, after the touch's 0.3 s hold) and is let go before the fallen
		// sand is dug too. The sand falls and lands as a block, and the hotbar's sand stays at what placing left: the
		// falling block's view takes the sand off the map without digging it.
		[Fact]
		public void Sand_falls_onto_the_ground_as_a_block_and_the_hotbar_keeps_its_count ()
		{
			string data = PlayerRunner.NewDataDir ();
			string world = SurvivalJobTests.KnownWorld (data, 4);
			SurvivalJobTests.EditLevel (world, file => {
				var inventory = file.Query<NbtList> ("//Data/Player/Inventory").Tags;
				inventory.Clear ();
				for (byte slot = 0; slot < 2; slot++)
					inventory.Add (new NbtCompound (null, new List<NbtTag> {
						new NbtByte ("Slot", slot), new NbtByte ("HotkeySlot", slot), new NbtShort ("Id", (short) (slot == 0 ? 3 : 12)),
						new NbtByte ("Count", (byte) (slot == 0 ? 5 : 3)), new NbtShort ("Damage", 0)
					}));
			});

			// A tap builds 150 ms later, on a timer of the game with no sign on the screen, hence the waits after taps.
			const string Sand = "UI Root/Game/Toolbox/Hotbar/InnerBackground/0001";
			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld + PlayerRunner.WorldLoaded +
				"drag 200 400 650 400 10\n" +
				"wait 5\n" +
				"drag 640 450 640 113 10\n" +
				"wait 5\n" +
				"touch 640 360 3\n" +
				"wait 30\n" +
				"tap " + Sand + "/BackgroundSprite\n" +
				"drag 640 200 640 340 10\n" +
				"wait 5\n" +
				"touch 640 360 3\n" +
				"wait 30\n" +
				"show " + Sand + "/CountLabel\n" +
				"drag 640 340 640 200 10\n" +
				"wait 5\n" +
				"touch 640 360 120\n" +
				// A drop beside the player is picked up within a second, as the dug dirt is.
				"wait 60\n" +
				"show " + Sand + "/CountLabel\n" +
				SurvivalJobTests.LeaveWorld);

			Assert.True (Regex.Matches (output, Regex.Escape (Sand + "/CountLabel [UILabel text=\"2\"]")).Count == 2, output);
			Assert.Equal (12, BlockAt (world, -16, 72, 63));
			Assert.Equal (0, BlockAt (world, -16, 73, 63));
		}

		// Respawn: a world saved with the player dead (Health 0) offers the respawn when it is loaded; after Yes the
		// player is back at full life and walks: the steps forward move the player across the ground (from the middle
		// of a block, so even a block just ahead leaves room for a step).
		[Fact]
		public void After_death_and_Yes_the_player_walks ()
		{
			string data = PlayerRunner.NewDataDir ();
			PlayerRunner.Run (data, PlayerRunner.NewWorld (4) + SurvivalJobTests.LeaveWorld);
			string world = Path.Combine (data, "Saved", "Survival", "Alpha");
			SurvivalJobTests.EditLevel (world, file => file.Query<NbtShort> ("//Data/Player/Health").Value = 0);

			string output = PlayerRunner.Run (data, SurvivalJobTests.LoadWorld +
				"wait 1800 UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" +
				"show UI Root/ModalWindowsPanel\n" +
				"tap UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" +
				"wait 60\n" +
				"show UI Root/Game/HUD/LivesStats\n" +
				"show Player\n" +
				"press UI Root/Game/Joystick/Buttons/2.ForwardButton 60\n" +
				"wait 10\n" +
				"show Player");

			Assert.Contains ("MessageLabel [UILabel text=\"SingleplayerRespawn\"]", output);
			Assert.Equal (10, Regex.Matches (output, "sprite=Survival/life-full").Count);
			var heads = Regex.Matches (output, "Head at \\((-?[\\d.]+), -?[\\d.]+, (-?[\\d.]+)\\)");
			Assert.Equal (2, heads.Count);
			Assert.NotEqual (heads[0].Groups[1].Value + "," + heads[0].Groups[2].Value, heads[1].Groups[1].Value + "," + heads[1].Groups[2].Value);
		}
	}
}
