/*
 * Grows an ore vein by sweeping a sphere of changing radius along a straight segment, turning
 * stone inside it into the given block and metadata. The segment is centred eight blocks past x
 * and z, and both its length and the sphere size scale with numberOfBlocks. The stored column
 * heights keep the vein below height - 1 in each column.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Map;
using MathU = UnityEngine.MathU;

namespace Planet.Service.Singleplayer.ChunkContent.Generator
{
	public class WorldGenMinable : Decorator
	{
		private readonly byte _minableBlockId;
		private readonly byte _minableBlockMetadata;
		private readonly int _numberOfBlocks;

		public WorldGenMinable(byte minableBlockId, int numberOfBlocks, byte minableBlockMetadata = 0)
		{
			_minableBlockId = minableBlockId;
			_numberOfBlocks = numberOfBlocks;
			_minableBlockMetadata = minableBlockMetadata;
		}

		public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int x, int y, int z, IBlockDataFactory blockDataFactory)
		{
			// A random direction in the horizontal plane, from 0 to π.
			float range = (float) random.NextDouble() * (float) Math.PI;
			// Half the segment's horizontal span is numberOfBlocks / 8. For example, 8 blocks at
			// angle π/2 runs x from x + 9 to x + 7, with z fixed at z + 8.
			float xcoord1 = MathU.Sin(range) * _numberOfBlocks / 8.0F;
			float xcoord2 = x + 8 + xcoord1;
			float xcoord3 = x + 8 - xcoord1;
			float zcoord1 = MathU.Cos(range) * _numberOfBlocks / 8.0F;
			float zcoord2 = z + 8 + zcoord1;
			float zcoord3 = z + 8 - zcoord1;
			// Each end of the segment lies 0 to 2 below y.
			float ycoord1 = y + random.Next(3) - 2;
			float ycoord2 = y + random.Next(3) - 2;

			for (int i = 0; i <= _numberOfBlocks; ++i)
			{
				float xcoord4 = xcoord2 + (xcoord3 - xcoord2) * i / _numberOfBlocks;
				float ycoord4 = ycoord1 + (ycoord2 - ycoord1) * i / _numberOfBlocks;
				float zcoord4 = zcoord2 + (zcoord3 - zcoord2) * i / _numberOfBlocks;
				float random2 = (float) random.NextDouble() * _numberOfBlocks / 16.0F;
				// The radius peaks mid-segment through sin(iπ / n) and is at least 0.5. With 8
				// blocks, random2 is under 0.5, so the radius stays at or below 1.
				float xyzcoord2 = ((MathU.Sin(i * (float) Math.PI / _numberOfBlocks) + 1.0F) * random2 + 1.0F) / 2.0F;
				var xmin = MathU.FloorToInt(xcoord4 - xyzcoord2);
				// ymin is at least 1.
				var ymin = MathU.Max(MathU.FloorToInt(ycoord4 - xyzcoord2), 1);
				var zmin = MathU.FloorToInt(zcoord4 - xyzcoord2);
				var xmax = MathU.FloorToInt(xcoord4 + xyzcoord2);
				var ymax = MathU.FloorToInt(ycoord4 + xyzcoord2);
				var zmax = MathU.FloorToInt(zcoord4 + xyzcoord2);

				for (int x1 = xmin; x1 <= xmax; ++x1)
				{
					var xcoord5 = (x1 + 0.5F - xcoord4) / xyzcoord2;
					xcoord5 *= xcoord5;

					if (xcoord5 < 1.0F)
					{
						for (int z1 = zmin; z1 <= zmax; ++z1)
						{
							float zcoord5 = (z1 + 0.5F - zcoord4) / xyzcoord2;
							zcoord5 *= zcoord5;

							if (xcoord5 + zcoord5 < 1.0F)
							{
								for (int y1 = ymin; y1 <= ymax; ++y1)
								{
									// Turns world coordinates into chunk-local ones before reading
									// heights and blocks.
									Vector3i localXyz = Chunk.ToLocalPosition(x1, y1, z1);

									// Only places blocks below height - 1 in this column.
									if (y1 >= heights[localXyz.X][localXyz.Z] - 1)
									{
										continue;
									}

									float ycoord5 = (y1 + 0.5F - ycoord4) / xyzcoord2;
									ycoord5 *= ycoord5;
									var index = localXyz.Z + (localXyz.Y << 4) + (localXyz.X << Chunk.SIZE_YZ_BITS);
									BlockData blockData4 = blocks[index];

									// Only stone inside the unit ellipsoid around the current
									// point is replaced.
									if (xcoord5 + ycoord5 + zcoord5 < 1.0F && blockData4.Id == BlockFactory.StoneId)
									{
										blocks[index] = blockDataFactory.CreateBlockData(_minableBlockId, _minableBlockMetadata);
									}
								}
							}
						}
					}
				}
			}
		}

		public override DecoratorType Type
		{
			get { return DecoratorType.Mineable; }
		}
	}
}
