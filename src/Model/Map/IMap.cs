/*
 * Gives access to a map held as a grid of chunks. Blocks, block data, materials, light and sky
 * visibility are read by world x, y, z or by Vector3i, while chunks use 2D Vector2i positions and
 * chunklets use Vector3i. The map also answers collision and liquid queries for entity boxes, and
 * supports changing its chunk bounds.
 */
using System.Collections.Generic;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map
{
	public interface IMap
	{
		Grid<IChunk> Chunks { get; }

		Vector2i MaxChunk { get; }

		Vector2i MinChunk { get; }

		Vector2i CentralChunk { get; }

		bool HasSpawnChunks { get; }

		int Size { get; }

		/// <summary>
		/// This is nullable, so a map can have no bounds set.
		/// </summary>
		Bounds2i? MapBounds { get; set; }

		Block.Block GetBlock(int x, int y, int z);

		Block.Block GetBlock(Vector3i position);

		/// <summary>
		/// This overload takes a block id, not a position, unlike the other two GetBlock overloads.
		/// </summary>
		Block.Block GetBlock(int id);

		BlockData GetBlockData(int x, int y, int z);

		BlockData GetBlockData(Vector3i pos);

		void SetBlockData(BlockData blockData, Vector3i worldPosition);

		Couple<UnityEngine.Vector2, Vector2i> GetSpawnZoneCenterAndSize();

		/// <summary>
		/// Of the three queries that take an entity's AABB, only this one returns the boxes
		/// themselves; IsAnyLiquid and CollidedWithBlocks return only yes or no.
		/// </summary>
		List<AABB> GetCollidingBoundingBoxes(AABB entityAABB);

		BlockMaterial GetBlockMaterial(int x, int y, int z);

		BlockMaterial GetBlockMaterial(int id);

		bool IsAnyLiquid(AABB entityAABB);

		/// <summary>
		/// The light channel to read is chosen by LightType; SetLightValue writes the same channel.
		/// </summary>
		int GetSavedLight(LightType lightType, int x, int y, int z);

		void SetLightValue(LightType lightType, int x, int y, int z, int lightValue);

		int GetBlockLightOpacity(int x, int y, int z);

		int GetBlockGlowValue(int x, int y, int z);

		void SetBlockLite(BlockData block, Vector3i pos);

		IChunk GetChunk(Vector2i position);

		IChunk GetChunk(int x, int z);

		IChunklet GetChunkletData(Vector3i pos);

		bool IsCorrectChunkPosition(Vector2i position);

		bool IsCorrectChunkletPosition(Vector3i position);

		bool IsChunkPresent(Vector2i position);

		void SetChunk(IChunk chunk);

  		void Resize(Bounds2i newBounds);

		/// <summary>
		/// Takes the minimum and maximum chunk positions plus the maximum look radius.
		/// </summary>
		void Init(Vector2i minChunkPos, Vector2i maxChunkPos, int maxLookRadius);

		bool IsVisibleChunklet(IChunklet chunklet);

		List<Vector2i> GetChunksPositions();

		/// <summary>
		/// Takes the same Bounds2i type as Resize and returns chunk positions as a list.
		/// </summary>
		List<Vector2i> GetOldChunks(Bounds2i newBounds);

		IChunk GetChunkInstance(Vector2i chunkPos);

		bool CheckAverageLength(int x, int y, int z);

		bool CanBlockSeeTheSky(int x, int y, int z);

		bool CanBlockSeeTheSky(Vector3i position);

		bool CollidedWithBlocks(AABB entityAABB);

		byte GetSkyLight(Vector3i pos);
	}
}
