using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map
{
	/// <summary>
	/// The loaded part of the world: a grid of chunks between MinChunk and MaxChunk, read and
	/// written in world block coordinates. A position whose chunk is not loaded reads as the stub
	/// block, in a stub chunk.
	/// </summary>
	public class Map : IMap
	{
		/// <summary>
		/// Chunklets in a column, and blocks from the bottom to the top of the world; set with
		/// InitHeight.
		/// </summary>
		public static int MaxChunkletY = 8;
		public static int MaxBlockY = MaxChunkletY * Chunklet.SIZE_Y;

		private const int MaxLight = 15;

		/// <summary>
		/// Light each shining block gives off, by block id.
		/// </summary>
		private static readonly Dictionary<int, int> GlowValues = new Dictionary<int, int>
		{
			{ BlockFactory.LavaId, 15 },
			{ BlockFactory.StillLavaId, 15 },
			{ BlockFactory.FireId, 15 },
			{ BlockFactory.GlowStoneId, 15 },
			{ BlockFactory.JackOLanternId, 15 },
			{ BlockFactory.RedstoneLampOnId, 15 },
			{ BlockFactory.TorchId, 14 },
			{ BlockFactory.FurnaceActiveId, 13 },
			{ BlockFactory.NetherPortalId, 11 },
			{ BlockFactory.GlowingRestoneOreId, 9 },
			{ BlockFactory.RedTorchOnId, 7 },
			{ BlockFactory.BrownMushroomId, 1 },
			{ BlockFactory.BrewingStandId, 1 }
		};

		private readonly IBlockSet _blockSet;
		private readonly StubChunk _stubChunk = new StubChunk();
		private readonly object _stubLock = new object();
		private int _maxLookRadius;

		public Map(IBlockSet blockSet)
		{
			_blockSet = blockSet;
			Chunks = new Grid<IChunk>(new Bounds2i(Vector2i.Zero, Vector2i.Zero));
		}

		public Grid<IChunk> Chunks { get; private set; }

		public Vector2i MaxChunk
		{
			get { return Chunks.Bounds.Max; }
		}

		public Vector2i MinChunk
		{
			get { return Chunks.Bounds.Min; }
		}

		public Vector2i CentralChunk
		{
			get { return new Vector2i((MinChunk.X + MaxChunk.X) / 2, (MinChunk.Z + MaxChunk.Z) / 2); }
		}

		public bool HasSpawnChunks
		{
			get
			{
				foreach (var chunk in AllChunks())
				{
					if (chunk.IsSpawnChunk)
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Number of chunk positions the grid holds.
		/// </summary>
		public int Size
		{
			get { return (MaxChunk.X - MinChunk.X + 1) * (MaxChunk.Z - MinChunk.Z + 1); }
		}

		public Bounds2i? MapBounds { get; set; }

		/// <summary>
		/// Sets the world height, in chunklets, for every map.
		/// </summary>
		public static void InitHeight(int chunkletsCount)
		{
			MaxChunkletY = chunkletsCount;
			MaxBlockY = chunkletsCount * Chunklet.SIZE_Y;
		}

		public void Init(Vector2i minChunkPos, Vector2i maxChunkPos, int maxLookRadius)
		{
			_maxLookRadius = maxLookRadius;
			Chunks = new Grid<IChunk>(new Bounds2i(minChunkPos, maxChunkPos));
		}

		/// <summary>
		/// Moves the grid to new bounds; chunks inside both are kept, the others are dropped.
		/// </summary>
		public void Resize(Bounds2i newBounds)
		{
			var old = Chunks;
			var grid = new Grid<IChunk>(newBounds);
			for (var x = grid.MinX; x < grid.MaxX; x++)
			{
				for (var z = grid.MinZ; z < grid.MaxZ; z++)
				{
					grid.GridArray[x - grid.MinX][z - grid.MinZ] = old.Get(x, z);
				}
			}

			Chunks = grid;
		}

		public Block.Block GetBlock(int x, int y, int z)
		{
			return _blockSet[GetBlockData(x, y, z).Id];
		}

		public Block.Block GetBlock(Vector3i position)
		{
			return GetBlock(position.X, position.Y, position.Z);
		}

		public Block.Block GetBlock(int id)
		{
			return _blockSet[id];
		}

		/// <summary>
		/// Air above and below the world, the stub block where no chunk is loaded.
		/// </summary>
		public BlockData GetBlockData(int x, int y, int z)
		{
			if (y < 0 || y >= Chunk.SIZE_Y)
				return new BlockData(0, 0, (byte)(y < 0 ? 0 : MaxLight), 0);

			var chunk = GetChunkInstance(Chunk.ToChunkPosition(x, z));
			if (chunk == null || chunk.IsStub || chunk.Blocks == null)
				return BlockDataFactory.StubBlockData;

			var local = Chunk.ToLocalPosition(x, y, z);
			return chunk.GetBlockData(local.X, local.Y, local.Z);
		}

		public BlockData GetBlockData(Vector3i pos)
		{
			return GetBlockData(pos.X, pos.Y, pos.Z);
		}

		public void SetBlockData(BlockData blockData, Vector3i worldPosition)
		{
			var chunk = GetLoadedChunk(worldPosition);
			if (chunk != null)
				chunk.SetBlockData(blockData, Chunk.ToLocalPosition(worldPosition));
		}

		public void SetBlockLite(BlockData block, Vector3i pos)
		{
			var chunk = GetLoadedChunk(pos);
			if (chunk != null)
			{
				var local = Chunk.ToLocalPosition(pos);
				chunk.SetBlockLite(block, local.X, local.Y, local.Z);
			}
		}

		/// <summary>
		/// The centre of the loaded spawn chunks, in blocks, and how many chunks they span on each
		/// axis; the map's centre and zero when none is loaded.
		/// </summary>
		public Couple<Vector2, Vector2i> GetSpawnZoneCenterAndSize()
		{
			var found = false;
			var min = Vector2i.Zero;
			var max = Vector2i.Zero;
			foreach (var chunk in AllChunks())
			{
				if (!chunk.IsSpawnChunk)
					continue;

				var position = chunk.Position;
				if (!found)
				{
					min = position;
					max = position;
					found = true;
					continue;
				}

				min = new Vector2i(Mathf.Min(min.X, position.X), Mathf.Min(min.Z, position.Z));
				max = new Vector2i(Mathf.Max(max.X, position.X), Mathf.Max(max.Z, position.Z));
			}

			if (!found)
			{
				var central = CentralChunk;
				return new Couple<Vector2, Vector2i>(
					new Vector2((central.X << 4) + Chunk.SIZE_X / 2f, (central.Z << 4) + Chunk.SIZE_Z / 2f), Vector2i.Zero);
			}

			var size = new Vector2i(max.X - min.X + 1, max.Z - min.Z + 1);
			var center = new Vector2((min.X << 4) + size.X * Chunk.SIZE_X / 2f, (min.Z << 4) + size.Z * Chunk.SIZE_Z / 2f);
			return new Couple<Vector2, Vector2i>(center, size);
		}

		public List<AABB> GetCollidingBoundingBoxes(AABB entityAABB)
		{
			var result = new List<AABB>();
			ForEachBlockIn(entityAABB, (x, y, z, blockData) =>
			{
				if (!blockData.IsEmpty)
					_blockSet[blockData.Id].AddCollisionBoxesToList(this, x, y, z, blockData, entityAABB, result);
				return false;
			});
			return result;
		}

		public bool CollidedWithBlocks(AABB entityAABB)
		{
			return ForEachBlockIn(entityAABB, (x, y, z, blockData) =>
				!blockData.IsEmpty && _blockSet[blockData.Id].HasCollision(this, x, y, z, blockData, entityAABB));
		}

		public bool IsAnyLiquid(AABB entityAABB)
		{
			return ForEachBlockIn(entityAABB, (x, y, z, blockData) =>
				!blockData.IsStub && GetBlockMaterial(blockData.Id).IsLiquid);
		}

		public BlockMaterial GetBlockMaterial(int x, int y, int z)
		{
			return GetBlockMaterial(GetBlockData(x, y, z).Id);
		}

		/// <summary>
		/// Air has no block in the block set: its material is Air.
		/// </summary>
		public BlockMaterial GetBlockMaterial(int id)
		{
			var block = _blockSet[id];
			return block != null ? block.Material : BlockMaterial.Air;
		}

		/// <summary>
		/// Above the world the sky is full and there is no block light; below it, and where no
		/// chunk is loaded, both are dark.
		/// </summary>
		public int GetSavedLight(LightType lightType, int x, int y, int z)
		{
			if (y >= Chunk.SIZE_Y)
				return lightType == LightType.Sky ? MaxLight : 0;

			var blockData = GetBlockData(x, y, z);
			if (y < 0 || blockData.IsStub)
				return 0;

			return lightType == LightType.Sky ? blockData.SkyLight : blockData.BlockLight;
		}

		public void SetLightValue(LightType lightType, int x, int y, int z, int lightValue)
		{
			if (y < 0 || y >= Chunk.SIZE_Y)
				return;

			var chunk = GetLoadedChunk(new Vector3i(x, y, z));
			if (chunk == null)
				return;

			var local = Chunk.ToLocalPosition(x, y, z);
			var index = local.Z + (local.Y << Chunk.SIZE_X_Z_BITS) + (local.X << Chunk.SIZE_YZ_BITS);
			if (lightType == LightType.Sky)
				chunk.Blocks[index].SkyLight = (byte)lightValue;
			else
				chunk.Blocks[index].BlockLight = (byte)lightValue;
		}

		public int GetBlockLightOpacity(int x, int y, int z)
		{
			var blockData = GetBlockData(x, y, z);
			// Air lets all light through.
			return blockData.IsStub ? MaxLight : blockData.IsEmpty ? 0 : _blockSet[blockData.Id].LightOpacity;
		}

		public int GetBlockGlowValue(int x, int y, int z)
		{
			int glow;
			return GlowValues.TryGetValue(GetBlockData(x, y, z).Id, out glow) ? glow : 0;
		}

		public byte GetSkyLight(Vector3i pos)
		{
			return (byte)GetSavedLight(LightType.Sky, pos.X, pos.Y, pos.Z);
		}

		/// <summary>
		/// The loaded chunk, or the stub chunk moved to that position.
		/// </summary>
		public IChunk GetChunk(Vector2i position)
		{
			var chunk = GetChunkInstance(position);
			if (chunk != null)
				return chunk;

			lock (_stubLock)
			{
				_stubChunk.SetPosition(position);
				return _stubChunk;
			}
		}

		public IChunk GetChunk(int x, int z)
		{
			return GetChunk(new Vector2i(x, z));
		}

		/// <summary>
		/// The chunk in the grid, null when there is none.
		/// </summary>
		public IChunk GetChunkInstance(Vector2i chunkPos)
		{
			return Chunks.Get(chunkPos);
		}

		/// <summary>
		/// The chunklet at a chunklet position, or the stub chunklet.
		/// </summary>
		public IChunklet GetChunkletData(Vector3i pos)
		{
			var chunk = GetChunkInstance(new Vector2i(pos.X, pos.Z));
			if (chunk == null || chunk.Chunklets == null || pos.Y < 0 || pos.Y >= chunk.Chunklets.Length)
				return new StubChunklet();

			return chunk.Chunklets[pos.Y];
		}

		public bool IsCorrectChunkPosition(Vector2i position)
		{
			if (position.X < MinChunk.X || position.X > MaxChunk.X || position.Z < MinChunk.Z || position.Z > MaxChunk.Z)
				return false;

			return MapBounds == null || MapBounds.Value.Contains(position);
		}

		public bool IsCorrectChunkletPosition(Vector3i position)
		{
			return position.Y >= 0 && position.Y < MaxChunkletY && IsCorrectChunkPosition(new Vector2i(position.X, position.Z));
		}

		public bool IsChunkPresent(Vector2i position)
		{
			var chunk = GetChunkInstance(position);
			return chunk != null && !chunk.IsStub && !chunk.IsDisposed;
		}

		public void SetChunk(IChunk chunk)
		{
			var position = chunk.Position;
			if (position.X < Chunks.MinX || position.X >= Chunks.MaxX || position.Z < Chunks.MinZ || position.Z >= Chunks.MaxZ)
				return;

			Chunks.GridArray[position.X - Chunks.MinX][position.Z - Chunks.MinZ] = chunk;
		}

		/// <summary>
		/// A chunklet is shown while its chunk is within the look radius of the map's centre.
		/// </summary>
		public bool IsVisibleChunklet(IChunklet chunklet)
		{
			var chunkPosition = new Vector2i(chunklet.Position.X, chunklet.Position.Z);
			var central = CentralChunk;
			return Mathf.Abs(chunkPosition.X - central.X) <= _maxLookRadius &&
			       Mathf.Abs(chunkPosition.Z - central.Z) <= _maxLookRadius;
		}

		public List<Vector2i> GetChunksPositions()
		{
			var positions = new List<Vector2i>();
			foreach (var chunk in AllChunks())
				positions.Add(chunk.Position);

			return positions;
		}

		public List<Vector2i> GetOldChunks(Bounds2i newBounds)
		{
			var positions = new List<Vector2i>();
			foreach (var chunk in AllChunks())
			{
				if (!newBounds.Contains(chunk.Position))
					positions.Add(chunk.Position);
			}

			return positions;
		}

		/// <summary>
		/// True when the block's collision box has an average edge length of at least one block,
		/// that is when it fills its cell as a full cube does.
		/// </summary>
		public bool CheckAverageLength(int x, int y, int z)
		{
			var blockData = GetBlockData(x, y, z);
			if (blockData.IsEmpty || blockData.IsStub)
				return false;

			var box = _blockSet[blockData.Id].GetCollisionBoundingBox(blockData, x, y, z, this);
			return box != null && box.GetAverageEdgeLength() >= 1f;
		}

		public bool CanBlockSeeTheSky(int x, int y, int z)
		{
			return CanBlockSeeTheSky(new Vector3i(x, y, z));
		}

		public bool CanBlockSeeTheSky(Vector3i position)
		{
			var chunk = GetLoadedChunk(position);
			return chunk == null || chunk.CanBlockSeeTheSky(position);
		}

		private IChunk GetLoadedChunk(Vector3i worldPosition)
		{
			var chunk = GetChunkInstance(Chunk.ToChunkPosition(worldPosition));
			return chunk == null || chunk.IsStub || chunk.IsDisposed || chunk.Blocks == null ? null : chunk;
		}

		private IEnumerable<IChunk> AllChunks()
		{
			var grid = Chunks;
			for (var x = 0; x < grid.GridArray.Length; x++)
			{
				for (var z = 0; z < grid.GridArray[x].Length; z++)
				{
					var chunk = grid.GridArray[x][z];
					if (chunk != null)
						yield return chunk;
				}
			}
		}

		/// <summary>
		/// Visits each block cell the box touches until the visitor returns true; returns whether
		/// one did.
		/// </summary>
		private bool ForEachBlockIn(AABB box, System.Func<int, int, int, BlockData, bool> visitor)
		{
			var minX = Mathf.FloorToInt(box.MinX);
			var maxX = Mathf.FloorToInt(box.MaxX);
			var minY = Mathf.FloorToInt(box.MinY);
			var maxY = Mathf.FloorToInt(box.MaxY);
			var minZ = Mathf.FloorToInt(box.MinZ);
			var maxZ = Mathf.FloorToInt(box.MaxZ);

			// One cell lower than the box reaches, for blocks taller than their cell such as
			// fences.
			for (var x = minX; x <= maxX; x++)
			{
				for (var z = minZ; z <= maxZ; z++)
				{
					for (var y = minY - 1; y <= maxY; y++)
					{
						if (visitor(x, y, z, GetBlockData(x, y, z)))
							return true;
					}
				}
			}

			return false;
		}
	}
}
