/*
 * Places a single liquid source block set into a wall. The spot needs stone directly above and
 * below and must itself be air or stone. Of its four horizontal neighbours, exactly three must be
 * stone and one air.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
    public class WorldGenLiquids : Decorator
	{
		private readonly byte _blockId;

        public WorldGenLiquids(byte blockId)
		{
			_blockId = blockId;
		}

		public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX, int blockY, int blockZ, IBlockDataFactory blockDataFactory)
		{
			// The index layout is z + (y << 4) + (x << SIZE_YZ_BITS), so these two checks read the
			// blocks directly above and below.
			int aboveY = blockZ + ((blockY + 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS);
			if (blocks[aboveY].Id != BlockFactory.StoneId)
			{
				return;
			}

			int belowY = blockZ + ((blockY - 1) << 4) + (blockX << Chunk.SIZE_YZ_BITS);
			if (blocks[belowY].Id != BlockFactory.StoneId)
			{
				return;
			}

			int centerY = blockZ + (blockY << 4) + (blockX << Chunk.SIZE_YZ_BITS);
			if (blocks[centerY].Id != BlockFactory.AirId && blocks[centerY].Id != BlockFactory.StoneId)
			{
				return;
			}

			// Counts stone among the four horizontal neighbours.
			var obstacleCount = 0;

			var xPlusDirection = blockZ + ((blockY) << 4) + ((blockX + 1) << Chunk.SIZE_YZ_BITS);
			if (blocks[xPlusDirection].Id == BlockFactory.StoneId)
			{
				obstacleCount++;
			}

			var xMinusDirection = blockZ + ((blockY) << 4) + ((blockX - 1) << Chunk.SIZE_YZ_BITS);
			if (blocks[xMinusDirection].Id == BlockFactory.StoneId)
			{
				obstacleCount++;
			}

			var zPlusDirection = blockZ + 1 + ((blockY) << 4) + (blockX << Chunk.SIZE_YZ_BITS);
			if (blocks[zPlusDirection].Id == BlockFactory.StoneId)
			{
				obstacleCount++;
			}

			var zMinusDirection = blockZ - 1 + ((blockY) << 4) + (blockX << Chunk.SIZE_YZ_BITS);
			if (blocks[zMinusDirection].Id == BlockFactory.StoneId)
			{
				obstacleCount++;
			}

			// Counts air among the same four neighbours.
			var liquidCount = 0;

			if (blocks[xPlusDirection].Id == BlockFactory.AirId)
			{
				liquidCount++;
			}
			if (blocks[xMinusDirection].Id == BlockFactory.AirId)
			{
				liquidCount++;
			}
			if (blocks[zPlusDirection].Id == BlockFactory.AirId)
			{
				liquidCount++;
			}
			if (blocks[zMinusDirection].Id == BlockFactory.AirId)
			{
				liquidCount++;
			}

			// Example: stone at +x, -x and +z with air at -z places the block. Two open sides, or
			// none, leave the spot unchanged.
			if (obstacleCount == 3 && liquidCount == 1)
			{
				blocks[centerY] = blockDataFactory.CreateBlockData(_blockId);
			}
		}

		public override DecoratorType Type
		{
			get { return DecoratorType.Liquids; }
		}
	}
}
