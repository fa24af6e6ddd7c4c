using System;
using System.IO;
using Planet.Model.Map.Block;
using Planet.Service.ChunkContent;
using Xunit;

namespace Planet.Tests {
	public class TutorialTests {
		// Builds block data from the decoded fields only, without a block set.
		class PlainBlockDataFactory : IBlockDataFactory {
			public BlockData CreateBlockData (byte blockId, byte data, byte skyLight, byte blockLight) { return new BlockData (blockId, data, skyLight, blockLight); }
			public BlockData CreateBlockData (byte blockId) { throw new NotSupportedException (); }
			public BlockData CreateBlockData (byte blockId, byte data) { throw new NotSupportedException (); }
			public BlockData CreateBlockData (Block block, byte data = 0) { throw new NotSupportedException (); }
			public BlockData CreateBlockData (byte blockId, byte data, byte light) { throw new NotSupportedException (); }
		}

		static byte[] Runs (params int[] countAndTdl)
		{
			var stream = new MemoryStream ();
			foreach (int value in countAndTdl)
				stream.Write (BitConverter.GetBytes (value), 0, 4);
			return stream.ToArray ();
		}

		[Fact]
		public void Packed_tdls_runs_fill_the_blocks_in_order_and_must_cover_them_exactly ()
		{
			var blocks = new BlockData[5];
			ChunkContentProvider.UnpackBlocks (Runs (2, 0x0F000000, 3, 0x21030011), blocks, new PlainBlockDataFactory ());
			Assert.Equal (0, blocks[1].Id);
			Assert.Equal (15, blocks[1].SkyLight);
			Assert.Equal (17, blocks[2].Id);
			Assert.Equal (3, blocks[4].Data);
			Assert.Equal (2, blocks[4].BlockLight);
			Assert.Equal (1, blocks[4].SkyLight);

			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (Runs (4, 1), blocks, new PlainBlockDataFactory ()));
			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (Runs (4, 1, 2, 1), blocks, new PlainBlockDataFactory ()));
			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (Runs (5, 1, 0, 1), blocks, new PlainBlockDataFactory ()));
			Assert.Throws<ArgumentException> (() => ChunkContentProvider.UnpackBlocks (new byte[12], blocks, new PlainBlockDataFactory ()));
		}
	}
}
