/*
 * Plants a tree whose type is picked by the biome. IsAValidLocationForDecoration checks the ground
 * and the space above it. CreateDecorationAt then builds a trunk, tops it with a leaf, raises the
 * stored height and grows a canopy, returning the canopy leaves it placed. The canopy is a sphere
 * two times in three and a tapered stack of layers otherwise. Derived classes can change the trunk
 * length and the checked space through the virtual size properties.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;
using MathU = UnityEngine.MathU;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
	public class StandardTreeDecorator : GrowingDecorator
	{
		/// <summary>
		/// The space check treats blocks with these log and leaf ids as free, the same as empty
		/// blocks.
		/// </summary>
		private const int LogBlockId = 17;

		private const int LeavesBlockId = 18;

		public StandardTreeDecorator(IBlockDataFactory blockDataFactory) : base(blockDataFactory)
		{
		}

		protected virtual int TrunkLengthMin
		{
			get { return 6; }
		}

		protected virtual int TrunkLengthMax
		{
			get { return 11; }
		}

		protected virtual int DepthAround
		{
			get { return 2; }
		}

		protected virtual int WidthAround
		{
			get { return 2; }
		}

		protected virtual int HeightAbove
		{
			get { return 8; }
		}

		public override DecoratorType Type
		{
			get { return DecoratorType.StandardTree; }
		}

		protected override bool IsAValidLocationForDecoration(int blockX, int blockY, int blockZ)
		{
			// Without a Map the tree must stand at x and z from 4 to 11 and at least 2 up, so a
			// canopy of radius 4 stays inside 0 to 15.
			if (blockY >= 216 ||
			    (Map == null && (blockY >= 216 || blockX < 4 || blockZ < 4 || blockX >= 12 || blockZ >= 12 || blockY < 2)))
			{
				return false;
			}

			// The ground block must be the top block of the biome at this column.
			if (GetBlock(blockX, blockY - 1, blockZ).Id == BlockFactory.AirId || GetBlock(blockX, blockY - 1, blockZ).Id != BiomeLibrary.BiomesList[GetBiome(blockX, blockZ)].TopBlock.Id)
			{
				return false;
			}

			// Checks a box of ±DepthAround in z and ±WidthAround in x, covering the HeightAbove -
			// 1 layers above blockY.
			for (int i = blockZ - DepthAround; i <= blockZ + DepthAround; ++i)
			{
				for (int j = blockX - WidthAround; j <= blockX + WidthAround; j++)
				{
					for (int k = blockY + 1; k < blockY + HeightAbove; ++k)
					{
						if (!GetBlock(j, k, i).IsEmpty &&
						    GetBlock(j, k, i).Id != LeavesBlockId &&
						    GetBlock(j, k, i).Id != LogBlockId
						)
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		protected override IEnumerable<Vector3i> CreateDecorationAt(int blockX, int blockY, int blockZ, Random random)
		{
			// The trunk starts on the ground block itself, one below the given position.
			--blockY;


			// A TreeData that is already set is kept; otherwise the biome picks one.
			TreeData = TreeData ?? BiomeLibrary.BiomesList[GetBiome(blockX, blockZ)].PickRandomTree(random, new Vector3i(blockX, blockY, blockZ));
			// Next's upper bound is exclusive, so the default length is 6 to 10, and the loop
			// below places trunkLength + 1 logs.
			int trunkLength = random.Next(TrunkLengthMin, TrunkLengthMax);
			int maxHeight = GetHeight(blockX, blockZ);


			for (int i = blockY; i <= blockY + trunkLength; ++i)
			{
				SetBlockData(blockX, i, blockZ, TreeData.Value.TreeLogId, TreeData.Value.LogMetadata);
			}

			if (blockY + trunkLength >= maxHeight)
			{
				SetHeight(blockX, blockZ, blockY + trunkLength + 1);
			}

			// The leaf goes at the stored height, which is just above the trunk when the trunk
			// raised it. Example: ground at 64 with trunk 8 gives logs 64 to 72, height 73, a leaf
			// at 73, then height 74.
			SetBlockData(blockX, GetHeight(blockX, blockZ), blockZ, TreeData.Value.LeafId, TreeData.Value.LeafMetadata);

			SetHeight(blockX, blockZ, GetHeight(blockX, blockZ) + 1);

			return (random.Next(3) > 0) ? CreateLeavesSphere(blockX, blockY, blockZ, random, trunkLength, TreeData.Value) : CreateLeaves(blockX, blockY, blockZ, random, trunkLength, TreeData.Value);
		}

		protected virtual IEnumerable<Vector3i> CreateLeavesSphere(int blockX, int blockY, int blockZ, Random random, int trunkLength, TreeData treeData)
		{
			var decoratedBlocks = new List<Vector3i>();
			// The radius is 3 or 4 around the trunk top, and only empty blocks within that squared
			// distance become leaves.
			int maxGrowingRange = random.Next(3, 5);
			int sqrRange = maxGrowingRange * maxGrowingRange;
			blockY += trunkLength;

			var origin = new Vector3i(blockX, blockY, blockZ);
			for (int i = blockX - maxGrowingRange; i <= blockX + maxGrowingRange; ++i)
			{
				for (int j = blockZ - maxGrowingRange; j <= blockZ + maxGrowingRange; ++j)
				{
					for (int k = blockY - maxGrowingRange; k <= blockY + maxGrowingRange; ++k)
					{
						if (Vector3i.DistanceSquared(origin, new Vector3i(i, k, j)) <= sqrRange)
						{
							if (GetBlock(i, k, j).IsEmpty)
							{
								decoratedBlocks.Add(new Vector3i(i, k, j));
								SetBlockData(i, k, j, treeData.LeafId, treeData.LeafMetadata);
							}
						}
					}
				}
			}

			return decoratedBlocks;
		}

		protected virtual IEnumerable<Vector3i> CreateLeaves(int blockX, int blockY, int blockZ, Random random, int trunkLength, TreeData treeData)
		{
			var decoratedBlocks = new List<Vector3i>();
			for (int i = blockY - 3 + trunkLength; i <= blockY + trunkLength; ++i)
			{
				int k = i - (blockY + trunkLength);
				// Integer division truncates toward zero, so k = -3 and -2 give range 2, and k =
				// -1 and 0 give range 1.
				int growingRange = 1 - k / 2;

				for (int j = blockX - growingRange; j <= blockX + growingRange; ++j)
				{
					int diffX = j - blockX;

					for (int l = blockZ - growingRange; l <= blockZ + growingRange; ++l)
					{
						int diffZ = l - blockZ;


						// A corner gets a leaf only when random.Next(2) is non-zero and this is
						// not the top layer. Random is drawn only for corners.
						if ((MathU.Abs(diffX) != growingRange || MathU.Abs(diffZ) != growingRange || random.Next(2) != 0 && k != 0) && GetBlock(j, i, l).IsEmpty)
						{
							SetBlockData(j, i, l, treeData.LeafId, treeData.LeafMetadata);
							decoratedBlocks.Add(new Vector3i(j, i, l));
						}
					}
				}
			}

			return decoratedBlocks;
		}
	}
}
