using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LibNbt;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.FileProcessing;
using Planet.Tools.Map;
using UnityEngine;
using Xunit;

namespace Planet.Tests {
	public class NbtMapTests : IDisposable {
		readonly string _root = Path.Combine (Path.GetTempPath (), "planet-nbt-" + Guid.NewGuid ().ToString ("N"));

		public void Dispose ()
		{
			if (Directory.Exists (_root)) Directory.Delete (_root, true);
		}

		static NbtCompound Level (int x, int z, byte[] blocks)
		{
			return new NbtCompound ("Level", new List<NbtTag> {
				new NbtInt ("xPos", x),
				new NbtInt ("zPos", z),
				new NbtByteArray ("Blocks", blocks),
				new NbtByte ("LightCalculated", 1),
				new NbtList ("Entities", new List<NbtTag> {
					new NbtCompound (null, new List<NbtTag> {
						new NbtString ("Id", "Zombie"),
						new NbtShort ("Health", -7),
						new NbtLong ("CreateTime", long.MinValue + 3),
						new NbtList ("Pos", new [] { -1.5f, 64f, 1e-3f }.Select (v => (NbtTag) new NbtFloat (null, v)).ToList (), NbtTagType.TAG_Compound)
					})
				}, NbtTagType.TAG_Compound),
				new NbtList ("TileEntities", new List<NbtTag> (), NbtTagType.TAG_Compound)
			});
		}

		[Fact]
		public void Chunks_saved_into_a_region_file_load_back_under_their_coordinates ()
		{
			var saver = new NbtFileProcessor ();
			// Two chunks of the same region (-1, 1); the first needs more than one 4 KiB sector.
			var bigBlocks = new byte[9000];
			new System.Random (7).NextBytes (bigBlocks);
			saver.CreateFile (new Vector2i (-3, 37)).RootTag.Tags.Add (Level (-3, 37, bigBlocks));
			saver.CreateFile (new Vector2i (-32, 63)).RootTag.Tags.Add (Level (-32, 63, new byte[] { 1, 2, 3 }));

			var saved = saver.SaveFile (_root);
			Assert.Equal (new [] { new Vector2i (-3, 37), new Vector2i (-32, 63) }, saved.OrderBy (v => v.X).Reverse ());

			var loader = new NbtFileProcessor ();
			using (var region = File.OpenRead (_root + FileBase.GetFileName (new Vector2i (-1, 1))))
				loader.LoadFile (region, false);

			Assert.Equal (2, loader.NbtFiles.Count);
			var chunk = loader.NbtFiles [new Vector2i (-3, 37)];
			Assert.Equal (bigBlocks, chunk.Query<NbtByteArray> ("//Level/Blocks").Value);
			Assert.Equal (1, chunk.Query<NbtByte> ("//Level/LightCalculated").Value);
			var entity = chunk.Query<NbtList> ("//Level/Entities").Tags.Single ();
			Assert.Equal ("Zombie", entity.Query<NbtString> ("//Id").Value);
			Assert.Equal (-7, entity.Query<NbtCompound> (string.Empty).Get<NbtShort> ("Health").Value);
			Assert.Equal (long.MinValue + 3, entity.Query<NbtCompound> (string.Empty).Get<NbtLong> ("CreateTime").Value);
			var pos = entity.Query<NbtCompound> (string.Empty).Get<NbtList> ("Pos");
			Assert.Equal (new [] { -1.5f, 64f, 1e-3f }, pos.Tags.Select (t => ((NbtFloat) t).Value));
			Assert.Empty (chunk.Query<NbtList> ("//Level/TileEntities").Tags);
			Assert.Equal (new byte[] { 1, 2, 3 }, loader.NbtFiles [new Vector2i (-32, 63)].Query<NbtByteArray> ("//Level/Blocks").Value);
		}

		[Fact]
		public void A_compressed_file_keeps_its_tree_and_answers_the_games_queries ()
		{
			var saver = new NbtFileProcessor ();
			var file = saver.CreateFile ();
			var coords = new NbtList ("Coords");
			coords.Tags.Add (new NbtList (null, new List<NbtTag> { new NbtInt (null, 5), new NbtInt (null, -6) }, NbtTagType.TAG_Int));
			file.RootTag.Tags.Add (new NbtCompound ("Data", new List<NbtTag> {
				new NbtCompound ("Player", new List<NbtTag> { new NbtInt ("RGB", 5) }),
				new NbtInt ("Difficulty", 2),
				new NbtString ("BuildVersion", "1.2_ü"),
				coords
			}));
			var bytes = new MemoryStream ();
			saver.SaveCompressedFile (bytes);

			var loader = new NbtFileProcessor ();
			loader.LoadFile (new MemoryStream (bytes.ToArray ()), true, Vector2i.Zero);
			var loaded = loader.NbtFiles [Vector2i.Zero];

			Assert.True (loaded.Contains<NbtInt> ("//Data/Difficulty"));
			Assert.False (loaded.Contains<NbtByte> ("//Data/Weather"));
			Assert.True (loaded.RootTag.Contains<NbtCompound> ("//Data/Player"));
			Assert.Equal ("1.2_ü", loaded.Query<NbtString> ("//Data/BuildVersion").Value);
			var data = loaded.RootTag.Query<NbtCompound> ("//Data");
			// The game tests for an optional tag by running a one-step query on every child.
			Assert.True (data.Tags.Exists (t => t.Query<NbtInt> ("/Difficulty") != null));
			// A child's own tags do not count: RGB here is the player's, not Data's.
			Assert.False (data.Tags.Exists (t => t.Query<NbtInt> ("/RGB") != null));
			Assert.True (data.Contains<NbtInt> ("/Difficulty"));
			Assert.False (data.Contains<NbtList> ("/StatusEffects"));
			var pair = (NbtList) loaded.Query<NbtList> ("//Data/Coords").Tags [0];
			Assert.Equal (new [] { 5, -6 }, pair.Tags.Select (t => ((NbtInt) t).Value));

			data.Set ("Coords", new NbtList ("ignored"));
			Assert.Empty (loaded.Query<NbtList> ("//Data/Coords").Tags);
			Assert.Throws<KeyNotFoundException> (() => data.Get<NbtInt> ("Weather"));
		}

		[Fact]
		public void Map_positions_key_sets_by_value_and_floor_into_blocks_chunks_and_chunklets ()
		{
			var lit = new HashSet<Vector3i> { new Vector3i (1, 2, 3), new Vector3i (1, 2, 3), new Vector3i (3, 2, 1) };
			Assert.Equal (2, lit.Count);
			var chunks = new Dictionary<Vector2i, string> { { new Vector2i (-1, 4), "a" } };
			Assert.Equal ("a", chunks [new Vector2i (2, 4) - new Vector2i (3, 0)]);

			var block = Vector3i.Unity2MapPosition (new Vector3 (-0.5f, 2.999f, 16f));
			Assert.Equal (new Vector3i (-1, 2, 16), block);
			Assert.Equal (new Vector2i (-1, 1), block.ToChunkPosition ());
			Assert.Equal (new Vector3i (-1, 0, 1), block.ToChunkletPosition ());
			Assert.Equal (new Vector3i (-1, -2, 0), ((Vector3i) new Vector3 (-0.01f, -17f, 15.99f)).ToChunkletPosition ());
			Assert.Equal (new Vector3 (-1f, 2f, 16f), Vector3i.Map2UnityPosition (block));
			Assert.Equal (new Vector2i (7, 9), (Vector2i) new Vector3i (7, -100, 9));
		}

		[Fact]
		public void A_side_steps_out_of_the_block_through_the_face_of_that_name ()
		{
			// The faces as RayBoxCollisionService names them: East at x = 1, North at z = 1, Top at y = 1.
			var at = new Vector3i (10, 20, 30);
			Assert.Equal (new Vector3i (11, 20, 30), at + CardinalDirections.East);
			Assert.Equal (new Vector3i (9, 20, 30), at + CardinalDirections.West);
			Assert.Equal (new Vector3i (10, 20, 31), at + (Vector3i) CardinalDirections.North);
			Assert.Equal (new Vector3i (10, 20, 29), at + (Vector3i) CardinalDirections.South);
			Assert.Equal (new Vector3i (10, 21, 30), at + (Vector3i) CardinalDirections.Top);
			Assert.Equal (new Vector3i (10, 19, 30), at + (Vector3i) CardinalDirections.Bottom);
			Assert.Equal (at, at + CardinalDirections.None);
			// Callers that skip the last two directions keep to the horizontal plane.
			Assert.All (Vector3i.Directions.Take (Vector3i.Directions.Length - 2), d => Assert.Equal (0, d.Y));
			Assert.Equal (6, Vector3i.Directions.Distinct ().Count ());
		}

		[Fact]
		public void Bounds_hold_both_ends_and_list_every_position_once ()
		{
			var load = new Bounds2i (new Vector2i (5, -5), 2);
			Assert.True (load.Contains (new Vector2i (3, -7)));
			Assert.True (load.Contains (new Vector2i (7, -3)));
			Assert.False (load.Contains (new Vector2i (8, -5)));
			Assert.False (load.Contains (new Vector2i (5, -8)));
			var inside = new List<Vector2i> ();
			load.GetVectorsIntoList (ref inside);
			Assert.Equal (25, inside.Distinct ().Count ());
			Assert.All (inside, v => Assert.True (load.Contains (v)));

			var around = new Bounds3i (new Vector3i (0, -1, 0), 1);
			var cells = new List<Vector3i> ();
			around.GetVectorsIntoList (ref cells);
			Assert.Equal (27, cells.Distinct ().Count ());
			Assert.True (around.Contains (new Vector3i (1, -2, -1)));
			Assert.False (around.Contains (new Vector3i (0, 1, 0)));
		}
	}
}
