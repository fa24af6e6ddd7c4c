using System;
using Planet.Controller.Map;
using Planet.Enums.View;
using Planet.Model.Map.Block;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Model.Map
{
	/// <summary>
	/// One column of the map, 16 x SIZE_Y x 16 blocks, cut into chunklets of 16 blocks a side. Block
	/// i of Blocks is at z + (y &lt;&lt; 4) + (x &lt;&lt; SIZE_YZ_BITS), in chunk coordinates. The
	/// height of the world is set once with InitHeight before any chunk is created.
	/// </summary>
	public class Chunk : IChunk
	{
		public const int SIZE = 16;
		public const int SIZE_X = SIZE;
		public const int SIZE_Z = SIZE;
		public const int SIZE_X_Z = SIZE;
		public const int SIZE_X_Z_BITS = 4;
		public const int Width = SIZE_X;
		public const int Depth = SIZE_Z;

		public static int SIZE_Y = 128;
		public static int SIZE_Y_BITS = 7;
		public static int SIZE_YZ_BITS = SIZE_Y_BITS + SIZE_X_Z_BITS;
		public static int BLOCKS_COUNT = SIZE_X * SIZE_Y * SIZE_Z;

		private DateTime _rentTimesSetAt = DateTime.UtcNow;
		private long _ttl;
		private IBlockSet _blockSet;

		public Chunk(Vector2i position)
		{
			Position = position;
			CreateSyncObjects();
		}

		public event Action<IChunk> Disposed;

		public BlockData[] Blocks { get; private set; }
		public IChunklet[] Chunklets { get; private set; }
		public short[][] HeightMap { get; private set; }
		public short[][] PrecipitationHeightMap { get; private set; }
		public bool IsDisposed { get; private set; }
		public bool IsGrayscale { get; set; }
		public bool IsReady { get; set; }
		public bool IsRentable { get; set; }
		public bool IsSpawnChunk { get; set; }

		public virtual bool IsStub
		{
			get { return false; }
		}

		public Vector2i Position { get; protected set; }
		public long RenterId { get; set; }

		/// <summary>
		/// Milliseconds of rent left when the value was set.
		/// </summary>
		public long RentLeftTime { get; set; }

		public string StringRentLeftTime
		{
			get { return FormatTime(LeftOf(RentLeftTime)); }
		}

		public long DailyRentPrice { get; set; }

		/// <summary>
		/// Milliseconds of rent left now: the value the content brought, less the time since.
		/// </summary>
		public long TTL
		{
			get { return LeftOf(_ttl); }
		}

		public string StringTTL
		{
			get { return FormatTime(TTL); }
		}

		public ChunkRentStatus RentStatus { get; set; }
		public byte AttackMobsAllowed { get; private set; }
		public bool PermitsPvp { get; private set; }
		public float Temperature { get; private set; }
		public bool CanPrecipitate { get; private set; }

		/// <summary>
		/// One lock for each chunklet row.
		/// </summary>
		public object[] SyncObjects { get; private set; }

		public byte[][] Biomes { get; set; }
		public bool LightCalculated { get; set; }

		/// <summary>
		/// Takes the content's blocks and maps and builds the chunklets. Until it has run the chunk
		/// holds no blocks.
		/// </summary>
		public void Initialize(Vector2i pos, IChunkContent content, IChunkletsController chunkletsController, IBlockSet blockSet)
		{
			Position = pos;
			_blockSet = blockSet;
			IsDisposed = false;
			IsReady = false;
			CreateSyncObjects();

			Blocks = content.Blocks;
			HeightMap = content.HeightMap;
			PrecipitationHeightMap = content.PrecipitationHeightMap;
			Biomes = content.Biomes;
			IsRentable = content.IsRentable;
			RenterId = content.RenterId;
			PermitsPvp = content.PermitsPvp;
			Temperature = content.Temperature;
			CanPrecipitate = content.CanPrecipitate;
			DailyRentPrice = content.DailyRentPrice;
			AttackMobsAllowed = content.AttackMobsAllowed;
			LightCalculated = content.LightCalculated;
			RentLeftTime = content.RentTimeLeft;
			_ttl = content.TTL;
			_rentTimesSetAt = DateTime.UtcNow;

			Chunklets = chunkletsController != null ? chunkletsController.CreateChunklets(this) : new IChunklet[0];
			CountChunkletBlocks();
			UpdateHasBlockOnHeightMapOnChunklets();
		}

		public BlockData GetBlockData(int x, int y, int z)
		{
			if (Blocks == null)
				return BlockDataFactory.StubBlockData;

			return Blocks[z + (y << SIZE_X_Z_BITS) + (x << SIZE_YZ_BITS)];
		}

		public BlockData GetBlockData(Vector3i pos)
		{
			return GetBlockData(pos.X, pos.Y, pos.Z);
		}

		public int GetBlockId(int x, int y, int z)
		{
			// Heights outside the chunk read as air.
			if (y < 0 || y >= SIZE_Y)
				return 0;

			return GetBlockData(x, y, z).Id;
		}

		public void SetBlockData(BlockData blockData, Vector3i pos)
		{
			SetBlockData(blockData, pos.X, pos.Y, pos.Z);
		}

		/// <summary>
		/// Sets the block, keeps the chunklet's block counts and the height maps up to date and
		/// marks the chunklet for a rebuild.
		/// </summary>
		public void SetBlockData(BlockData blockData, int x, int y, int z)
		{
			var old = GetBlockData(x, y, z);
			SetBlockLite(blockData, x, y, z);

			var chunklet = GetChunklet(y);
			if (chunklet != null)
			{
				if (old.IsEmpty != blockData.IsEmpty)
					chunklet.EmptyBlocksCount += blockData.IsEmpty ? 1 : -1;

				if (IsSolid(old) != IsSolid(blockData))
					chunklet.SolidBlocksCount += IsSolid(blockData) ? 1 : -1;
			}

			UpdateHeightMaps(x, y, z, blockData);
			UpdateHasBlockOnHeightMapOnChunklets();

			if (chunklet != null)
				chunklet.SetPriorityDirty();
		}

		public void SetBlockLite(BlockData blockData, int x, int y, int z)
		{
			Blocks[z + (y << SIZE_X_Z_BITS) + (x << SIZE_YZ_BITS)] = blockData;
		}

		/// <summary>
		/// A chunklet has a block on the height map when the top of some column falls inside it.
		/// </summary>
		public void UpdateHasBlockOnHeightMapOnChunklets()
		{
			if (Chunklets == null || HeightMap == null)
				return;

			for (var i = 0; i < Chunklets.Length; i++)
			{
				if (Chunklets[i] != null)
					Chunklets[i].HasBlockOnHeightMap = false;
			}

			for (var x = 0; x < SIZE_X; x++)
			{
				for (var z = 0; z < SIZE_Z; z++)
				{
					var top = HeightMap[x][z] - 1;
					if (top < 0)
						continue;

					var chunklet = GetChunklet(top);
					if (chunklet != null)
						chunklet.HasBlockOnHeightMap = true;
				}
			}
		}

		public short HighestNonEmptyBlockPositionY(int x, int z)
		{
			for (var y = SIZE_Y - 1; y >= 0; y--)
			{
				if (!GetBlockData(x, y, z).IsEmpty)
					return (short)(y + 1);
			}

			return 0;
		}

		/// <summary>
		/// True when the position is at or above the top of its column's light height map.
		/// </summary>
		public bool CanBlockSeeTheSky(Vector3i position)
		{
			var local = ToLocalPosition(position);
			return local.Y >= HeightMap[local.X][local.Z];
		}

		public void Dispose()
		{
			if (IsDisposed)
				return;

			IsDisposed = true;
			IsReady = false;
			if (Chunklets != null)
			{
				for (var i = 0; i < Chunklets.Length; i++)
				{
					if (Chunklets[i] != null)
						Chunklets[i].Dispose();
				}
			}

			var handler = Disposed;
			if (handler != null)
				handler(this);
		}

		/// <summary>
		/// Sets the world height (a power of two, at least 16) for every chunk made after it.
		/// </summary>
		public static void InitHeight(int height)
		{
			var bits = 0;
			while ((1 << (bits + 1)) <= height)
				bits++;

			SIZE_Y_BITS = bits;
			SIZE_Y = 1 << bits;
			SIZE_YZ_BITS = SIZE_Y_BITS + SIZE_X_Z_BITS;
			BLOCKS_COUNT = SIZE_X * SIZE_Y * SIZE_Z;
		}

		public static Vector2i ToChunkPosition(int x, int z)
		{
			// Arithmetic shift floors negatives: block -1 is in chunk -1.
			return new Vector2i(x >> SIZE_X_Z_BITS, z >> SIZE_X_Z_BITS);
		}

		public static Vector2i ToChunkPosition(Vector3i position)
		{
			return ToChunkPosition(position.X, position.Z);
		}

		public static Vector2i ToChunkPosition(Vector3 position)
		{
			return ToChunkPosition(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.z));
		}

		public static Vector3i ToLocalPosition(int x, int y, int z)
		{
			// Masking keeps 0..15 for negatives too: -1 & 15 = 15. Y is already in the chunk.
			return new Vector3i(x & (SIZE_X - 1), y, z & (SIZE_Z - 1));
		}

		public static Vector3i ToLocalPosition(Vector3i position)
		{
			return ToLocalPosition(position.X, position.Y, position.Z);
		}

		/// <summary>
		/// A world point as seen from the corner of the chunk that holds it.
		/// </summary>
		public static Vector3 ToLocalPosition(Vector3 position)
		{
			return ToLocalPosition(ToChunkPosition(position), position);
		}

		/// <summary>
		/// A world point as seen from the corner of the given chunk.
		/// </summary>
		public static Vector3 ToLocalPosition(Vector2i chunkPosition, Vector3 position)
		{
			return new Vector3(position.x - (chunkPosition.X << SIZE_X_Z_BITS), position.y,
				position.z - (chunkPosition.Z << SIZE_X_Z_BITS));
		}

		public static Vector3i ToWorldPosition(Vector2i chunkPosition, int x, int y, int z)
		{
			return new Vector3i((chunkPosition.X << SIZE_X_Z_BITS) + x, y, (chunkPosition.Z << SIZE_X_Z_BITS) + z);
		}

		public static Vector3i ToWorldPosition(Vector2i chunkPosition, Vector3i localPosition)
		{
			return ToWorldPosition(chunkPosition, localPosition.X, localPosition.Y, localPosition.Z);
		}

		public static Vector3 ToWorldPosition(Vector2i chunkPosition, Vector3 localPosition)
		{
			return new Vector3((chunkPosition.X << SIZE_X_Z_BITS) + localPosition.x, localPosition.y,
				(chunkPosition.Z << SIZE_X_Z_BITS) + localPosition.z);
		}

		/// <summary>
		/// The world point of a protocol position, which is given in its chunk's coordinates.
		/// </summary>
		public static Vector3 ToWorldPosition(pMapPosition position)
		{
			return ToWorldPosition((Vector2i)position.chunk_position, new Vector3(position.x, position.y, position.z));
		}

		private void CreateSyncObjects()
		{
			SyncObjects = new object[SIZE_Y / Chunklet.SIZE_Y];
			for (var i = 0; i < SyncObjects.Length; i++)
				SyncObjects[i] = new object();
		}

		private IChunklet GetChunklet(int y)
		{
			var index = y >> Chunklet.SIZE_Y_BITS;
			if (Chunklets == null || index < 0 || index >= Chunklets.Length)
				return null;

			return Chunklets[index];
		}

		private bool IsSolid(BlockData blockData)
		{
			return !blockData.IsEmpty && !blockData.IsTransparent && (_blockSet == null || _blockSet[blockData.Id].IsCube);
		}

		/// <summary>
		/// Counts the empty and solid blocks of every chunklet from the block array.
		/// </summary>
		private void CountChunkletBlocks()
		{
			if (Blocks == null)
				return;

			for (var i = 0; i < Chunklets.Length; i++)
			{
				var chunklet = Chunklets[i];
				if (chunklet == null)
					continue;

				var empty = 0;
				var solid = 0;
				var bottom = i << Chunklet.SIZE_Y_BITS;
				for (var x = 0; x < SIZE_X; x++)
				{
					for (var y = bottom; y < bottom + Chunklet.SIZE_Y && y < SIZE_Y; y++)
					{
						for (var z = 0; z < SIZE_Z; z++)
						{
							var blockData = GetBlockData(x, y, z);
							if (blockData.IsEmpty)
								empty++;
							else if (IsSolid(blockData))
								solid++;
						}
					}
				}

				chunklet.EmptyBlocksCount = empty;
				chunklet.SolidBlocksCount = solid;
			}
		}

		/// <summary>
		/// Keeps both height maps one above the topmost matching block of the column, as the
		/// content providers fill them: opaque blocks and fluids for light, blocks that stop
		/// movement and liquids for precipitation.
		/// </summary>
		private void UpdateHeightMaps(int x, int y, int z, BlockData blockData)
		{
			if (HeightMap != null)
			{
				if (!blockData.IsTransparent || blockData.IsFluid)
				{
					if (HeightMap[x][z] < y + 1)
						HeightMap[x][z] = (short)(y + 1);
				}
				else if (HeightMap[x][z] == y + 1)
				{
					var top = y - 1;
					while (top >= 0)
					{
						var below = GetBlockData(x, top, z);
						if (!below.IsTransparent || below.IsFluid)
							break;
						top--;
					}

					HeightMap[x][z] = (short)(top + 1);
				}
			}

			if (PrecipitationHeightMap == null || _blockSet == null)
				return;

			if (StopsPrecipitation(blockData))
			{
				if (PrecipitationHeightMap[x][z] < y + 1)
					PrecipitationHeightMap[x][z] = (short)(y + 1);
			}
			else if (PrecipitationHeightMap[x][z] == y + 1)
			{
				var top = y - 1;
				while (top >= 0 && !StopsPrecipitation(GetBlockData(x, top, z)))
					top--;

				PrecipitationHeightMap[x][z] = (short)(top + 1);
			}
		}

		private bool StopsPrecipitation(BlockData blockData)
		{
			// Air has no block in the block set, and lets rain and snow through.
			if (blockData.IsEmpty)
				return false;
			var material = _blockSet[blockData.Id].Material;
			return material.BlocksMovement || material.IsLiquid;
		}

		private long LeftOf(long milliseconds)
		{
			if (milliseconds <= 0)
				return milliseconds;

			var left = milliseconds - (long)(DateTime.UtcNow - _rentTimesSetAt).TotalMilliseconds;
			return left > 0 ? left : 0;
		}

		/// <summary>
		/// Days, hours and minutes left, such as "2d 03:15", or hours and minutes under a day.
		/// </summary>
		private static string FormatTime(long milliseconds)
		{
			var time = TimeSpan.FromMilliseconds(Math.Max(0, milliseconds));
			return time.Days > 0
				? string.Format("{0}d {1:00}:{2:00}", time.Days, time.Hours, time.Minutes)
				: string.Format("{0:00}:{1:00}", time.Hours, time.Minutes);
		}
	}
}
