/*
 * Saves two chunk compounds into a region file with one NbtFileProcessor and reads them back with
 * another, then checks that each chunk comes back under its own coordinates with its blocks and
 * entity tags unchanged. Each test instance writes to its own temporary folder, which Dispose
 * deletes with everything in it. Level builds the chunk tags, and its zombie entity holds values
 * whose signs and widths a round trip could lose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LibNbt;
using LibNbt.Tags;
using Planet.Tools.FileProcessing;
using Planet.Tools.Map;
using Xunit;

namespace Planet.Tests {
	[Collection ("Scene")]
	public class NbtMapTests : IDisposable {
		/// <summary>
		/// xUnit creates a new instance for each test, so the Guid gives each test a separate
		/// folder.
		/// </summary>
		readonly string _root = Path.Combine (Path.GetTempPath (), "planet-nbt-" + Guid.NewGuid ().ToString ("N"));

		public void Dispose ()
		{
			if (Directory.Exists (_root)) Directory.Delete (_root, true);
		}

		/// <summary>
		/// The entity's negative short, near-minimum long and small fractional float check that
		/// each tag type keeps its sign and width.
		/// </summary>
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
			// The fixed seed gives the same 9000 bytes on every run, so a failure can be repeated.
			new System.Random (7).NextBytes (bigBlocks);
			saver.CreateFile (new Vector2i (-3, 37)).RootTag.Tags.Add (Level (-3, 37, bigBlocks));
			saver.CreateFile (new Vector2i (-32, 63)).RootTag.Tags.Add (Level (-32, 63, new byte[] { 1, 2, 3 }));

			// SaveFile returns the saved coordinates in no order the test relies on; sorting by X
			// and reversing puts -3 before -32.
			var saved = saver.SaveFile (_root);
			Assert.Equal (new [] { new Vector2i (-3, 37), new Vector2i (-32, 63) }, saved.OrderBy (v => v.X).Reverse ());

			var loader = new NbtFileProcessor ();
			using (var region = File.OpenRead (_root + FileBase.GetFileName (new Vector2i (-1, 1))))
				loader.LoadFile (region, false);

			// A single load of the region file yields both chunks.
			Assert.Equal (2, loader.NbtFiles.Count);
			var chunk = loader.NbtFiles [new Vector2i (-3, 37)];
			Assert.Equal (bigBlocks, chunk.Query<NbtByteArray> ("//Level/Blocks").Value);
			Assert.Equal (1, chunk.Query<NbtByte> ("//Level/LightCalculated").Value);
			var entity = chunk.Query<NbtList> ("//Level/Entities").Tags.Single ();
			Assert.Equal ("Zombie", entity.Query<NbtString> ("//Id").Value);
			// Querying with an empty path returns the entity compound itself.
			Assert.Equal (-7, entity.Query<NbtCompound> (string.Empty).Get<NbtShort> ("Health").Value);
			Assert.Equal (long.MinValue + 3, entity.Query<NbtCompound> (string.Empty).Get<NbtLong> ("CreateTime").Value);
			var pos = entity.Query<NbtCompound> (string.Empty).Get<NbtList> ("Pos");
			Assert.Equal (new [] { -1.5f, 64f, 1e-3f }, pos.Tags.Select (t => ((NbtFloat) t).Value));
			// An empty list is written and comes back empty, not missing.
			Assert.Empty (chunk.Query<NbtList> ("//Level/TileEntities").Tags);
			Assert.Equal (new byte[] { 1, 2, 3 }, loader.NbtFiles [new Vector2i (-32, 63)].Query<NbtByteArray> ("//Level/Blocks").Value);
		}
	}
}
