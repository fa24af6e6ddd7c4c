// A room's world on the multiplayer stand-in: a plain generated landscape (bedrock, stone, dirt, grass on
// gentle hills) and the blocks the players changed, chunk by chunk. Chunks travel as packed_tdls: the chunk's
// block ints (type bits 0-15, data 16-23, light 24-31), in the chunk's order (index z + (y << 4) + (x << (4 +
// height bits))), run-length packed as little-endian int32 pairs (count, block).
using System;
using System.Collections.Generic;
using System.IO;

namespace Server {
	public struct ChunkKey : IEquatable<ChunkKey> {
		public readonly int X, Z;
		public ChunkKey (int x, int z) { X = x; Z = z; }
		public bool Equals (ChunkKey other) { return X == other.X && Z == other.Z; }
		public override bool Equals (object obj) { return obj is ChunkKey && Equals ((ChunkKey)obj); }
		public override int GetHashCode () { return X * 73856093 ^ Z * 19349663; }
		public override string ToString () { return X + "," + Z; }
	}

	public class World {
		const int Bedrock = 7, Stone = 1, Dirt = 3, Grass = 2;
		const int SkyLight = 15 << 24;
		readonly Dictionary<ChunkKey, int[]> m_Changed = new Dictionary<ChunkKey, int[]> ();

		public World (int height)
		{
			Height = height;
			while ((1 << HeightBits) < height)
				HeightBits++;
		}

		public int Height { get; private set; }
		public int HeightBits { get; private set; }

		public static int GroundHeight (int x, int z)
		{
			return 32 + (int)Math.Round (2 * Math.Sin (x / 9.0) + 2 * Math.Cos (z / 11.0));
		}

		public int[] Blocks (ChunkKey key)
		{
			int[] blocks;
			if (m_Changed.TryGetValue (key, out blocks))
				return blocks;
			blocks = new int[16 * 16 * Height];
			for (int x = 0; x < 16; x++)
				for (int z = 0; z < 16; z++) {
					int ground = GroundHeight (key.X * 16 + x, key.Z * 16 + z);
					for (int y = 0; y < Height; y++) {
						int type = y == 0 ? Bedrock : y < ground - 3 ? Stone : y < ground ? Dirt : y == ground ? Grass : 0;
						blocks[Index (x, y, z)] = type != 0 ? type : SkyLight;
					}
				}
			return blocks;
		}

		int Index (int x, int y, int z)
		{
			return z + (y << 4) + (x << (4 + HeightBits));
		}

		// Sets the block at the index the game's actions use (y + (z << height bits) + (x << (4 + height bits))).
		public void Set (ChunkKey key, int actionIndex, int tdl)
		{
			int y = actionIndex & (Height - 1), z = (actionIndex >> HeightBits) & 15, x = actionIndex >> (HeightBits + 4);
			int[] blocks = Blocks (key);
			m_Changed[key] = blocks;
			blocks[Index (x, y, z)] = (tdl & 0xFFFF) != 0 ? tdl : SkyLight;
		}

		public byte[] Pack (ChunkKey key)
		{
			int[] blocks = Blocks (key);
			var stream = new MemoryStream ();
			var writer = new BinaryWriter (stream);
			for (int i = 0; i < blocks.Length;) {
				int run = 1;
				while (i + run < blocks.Length && blocks[i + run] == blocks[i])
					run++;
				writer.Write (run);
				writer.Write (blocks[i]);
				i += run;
			}
			return stream.ToArray ();
		}
	}
}
