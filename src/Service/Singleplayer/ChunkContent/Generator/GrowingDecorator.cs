/*
 * Base for decorators that grow multi-block structures, either into a chunk's raw arrays during
 * generation or onto a live map. Each Decorate entry stores its target in shared fields and clears
 * the other set. The chunk path uses Blocks, Heights and Biomes; the map path uses Map and
 * BlocksProcessService. The helpers GetBlock, GetBiome, GetHeight, SetBlockData and
 * SetBlockSkyLight then branch on whether Map is null. Subclasses supply
 * IsAValidLocationForDecoration and CreateDecorationAt, which run only after these fields are set.
 * Because this state lives in fields, calls on one instance cannot overlap.
 */
using System;
using System.Collections.Generic;
using Planet.Service.Map;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public abstract class GrowingDecorator : Decorator {
        /// <summary>
        /// Margin in cells that subclasses keep from chunk edges on the chunk path; with 4, only
        /// local x and z from 4 to 11 pass.
        /// </summary>
        protected const int TreeBorderPlace = 4;

        protected BlockData[] Blocks;
        protected short[][] Heights;

        protected readonly IBlockDataFactory BlockDataFactory;

        protected IMap Map;
        /// <summary>
        /// Null on the chunk path, which leaves the ids to the subclass; the map path sets fixed
        /// ids.
        /// </summary>
        protected TreeData? TreeData;
        protected byte[][] Biomes;

        protected IBlocksProcessService BlocksProcessService;

        protected GrowingDecorator(IBlockDataFactory blockDataFactory) {
            BlockDataFactory = blockDataFactory;
        }

        protected abstract bool IsAValidLocationForDecoration(int blockX, int blockY, int blockZ);
        protected abstract IEnumerable<Vector3i> CreateDecorationAt(int blockX, int blockY, int blockZ, Random random);

        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX,
            int blockY, int blockZ, IBlockDataFactory blockDataFactory) {
            // Clearing Map makes every helper below use the arrays. The list returned by
            // CreateDecorationAt is discarded on this path.
            TreeData = null;
            Map = null;
            Blocks = blocks;
            Heights = heights;
            Biomes = biomes;
            if (IsAValidLocationForDecoration(blockX, blockY, blockZ)) {
                CreateDecorationAt(blockX, blockY, blockZ, random);
            }
        }

        /// <summary>
        /// Coordinates here are world coordinates. The method returns the positions the subclass
        /// created, or null when the location is rejected.
        /// </summary>
        public virtual IEnumerable<Vector3i> Decorate(IBlocksProcessService blocksProcessService, IMap map, Vector3i pos, byte metadata = 0) {
            BlocksProcessService = blocksProcessService;
            Blocks = null;
            Heights = null;
            Biomes = null;
            Map = map;
            // Log id 17 and leaf id 18, both with the caller's metadata.
            TreeData = new TreeData(17, metadata, 18, metadata);

            if (IsAValidLocationForDecoration(pos.X, pos.Y, pos.Z)) {
                // A fresh unseeded Random per call, so map-path growth cannot be reproduced from a
                // seed.
                return CreateDecorationAt(pos.X, pos.Y, pos.Z, new Random());
            }
            return null;
        }

        public override Enums.DecoratorType Type {
            get { return Enums.DecoratorType.HugeMushroom; }
        }

        /// <summary>
        /// On the chunk path x, y and z index the array directly and must already be local; on the
        /// map path they are world coordinates.
        /// </summary>
        protected BlockData GetBlock(int x, int y, int z) {
            return Map == null
                       ? Blocks[z + (y << 4) + (x << Chunk.SIZE_YZ_BITS)]
                       : Map.GetBlockData(x, y, z);
        }

        /// <summary>
        /// Same split as GetBlock: chunk-path coordinates must be local, while map-path coordinates
        /// are converted to a chunk and a local cell.
        /// </summary>
        protected byte GetBiome(int x, int z) {
            if (Map == null) {
                return Biomes[x][z];
            }

            var localPosition = Chunk.ToLocalPosition(x, 0, z);
            return Map.GetChunk(Chunk.ToChunkPosition(x, z)).Biomes[localPosition.X][localPosition.Z];
        }

        /// <summary>
        /// Converts to local coordinates on both paths, unlike GetBlock and GetBiome.
        /// </summary>
        protected int GetHeight(int x, int z) {
            var localPosition = Chunk.ToLocalPosition(x, 0, z);
            return Map == null ? 
                Heights[localPosition.X][localPosition.Z] :
                Map.GetChunk(Chunk.ToChunkPosition(x, z)).HeightMap[localPosition.X][localPosition.Z];
        }

        /// <summary>
        /// The chunk path stores a new block with third argument 31 at the local cell. The map path
        /// passes the world position to BlocksProcessService. In both cases the column height is
        /// then raised to y.
        /// </summary>
        protected void SetBlockData(int x, int y, int z, byte id, byte metadata = 0) {
            var localPosition = Chunk.ToLocalPosition(x, y, z);
            if (Map == null)
                Blocks[localPosition.Z + (y << 4) + (localPosition.X << Chunk.SIZE_YZ_BITS)] =
                    BlockDataFactory.CreateBlockData(id, metadata, 31);
            else {
                BlocksProcessService.PutBlockData(id, metadata, new Vector3i(x, y, z), false, true);
            }
            SetHeight(x, z, y);
        }

        /// <summary>
        /// Changes only SkyLight on the existing entry, in the array or in the map's chunk.
        /// </summary>
        protected void SetBlockSkyLight(int x, int y, int z, byte skylight) {
            var localPosition = Chunk.ToLocalPosition(x, y, z);
            if (Map == null)
                Blocks[localPosition.Z + (y << 4) +
                       (localPosition.X << Chunk.SIZE_YZ_BITS)].SkyLight = skylight;
            else
                Map.GetChunk(Chunk.ToChunkPosition(x, z)).Blocks[localPosition.Z + (y << 4) +
                                                                 (localPosition.X << Chunk.SIZE_YZ_BITS)].SkyLight =
                                                                    skylight;
        }

        /// <summary>
        /// Only raises the stored height: with 60 stored, val 58 leaves 60 and val 63 stores 63.
        /// </summary>
        protected void SetHeight(int x, int z, int val) {
            var localPosition = Chunk.ToLocalPosition(x, 0, z);
            if (Map == null) {
                if (Heights[localPosition.X][localPosition.Z] < val)
                    Heights[localPosition.X][localPosition.Z] = (short) val;
            }
            else if (Map.GetChunk(Chunk.ToChunkPosition(x, z)).HeightMap[localPosition.X][localPosition.Z] < val) {
                Map.GetChunk(Chunk.ToChunkPosition(x, z)).HeightMap[localPosition.X][localPosition.Z] = (short) val;
            }
        }
    }
}
