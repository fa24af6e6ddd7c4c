/*
 * Grows a huge mushroom: a stem of 4 or 5 blocks topped by a cap of blocks that share the stem's
 * id, with face metadata from GetMetadata. The chunk path leaves TreeData null, so
 * CreateDecorationAt picks id 99 or 100 at random; the map path picks 99 when the block at the
 * target position has id 39 and 100 otherwise. Both entries set _stemHeight before validation.
 * IsAValidLocationForDecoration, CreateDecorationAt and BuildCanopy all read _stemHeight, so they
 * depend on that order. Id 99 gets a single flat layer of radius 3. Id 100 gets ringed lower
 * layers under a 3 by 3 top.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Service.Map;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Generator {
    public class HugeMushroomDecorator : GrowingDecorator {
        public static int NORTH = 8;
        public static int NORTH_EAST = 9;
        public static int NORTH_WEST = 7;
        public static int SOUTH_EAST = 3;
        public static int SOUTH_WEST = 1;
        public static int SOUTH = 2;
        public static int WEST = 4;
        public static int EAST = 6;
        public static int CENTER = 5;
        /// <summary>
        /// Has no initializer, so it is 0; GetMetadata returns it for interior cells below the top
        /// layer.
        /// </summary>
        public static int ALL_INSIDE;
        public static int ALL_OUTSIDE = 14;
        public static int ALL_STEM = 15;
        public static int STEM = 10;

        private const int CANOPY_RADIUS = 3;
        /// <summary>
        /// Set by each Decorate entry and read by the validation and building steps.
        /// </summary>
        private int _stemHeight;
        
        public HugeMushroomDecorator(IBlockDataFactory blockDataFactory)
            : base(blockDataFactory) {
        }

        public override DecoratorType Type {
            get {
                return DecoratorType.HugeMushroom;
            }
        }

        public override void Decorate(BlockData[] blocks, short[][] heights, byte[][] biomes, Random random, int blockX,
            int blockY, int blockZ, IBlockDataFactory blockDataFactory) {
            // Next(4, 6) gives 4 or 5. It is drawn before base.Decorate so that the validity check
            // sees it.
            _stemHeight = random.Next(4, 6);
            base.Decorate(blocks, heights, biomes, random, blockX, blockY, blockZ, blockDataFactory);
        }

        public override IEnumerable<Vector3i> Decorate(IBlocksProcessService blocksProcessService, IMap map, Vector3i pos, byte metadata = 0) {
            // The integer Range excludes its maximum, so this also gives 4 or 5.
            _stemHeight = UnityEngine.Random.Range(4, 6);

            BlocksProcessService = blocksProcessService;
            Blocks = null;
            Heights = null;
            Map = map;
            // Read after Map is set, so it looks at the live block at the target position itself.
            var treeLogId = (byte)(GetBlock(pos.X, pos.Y, pos.Z).Id == 39 ? 99 : 100);
            TreeData = new TreeData(treeLogId, 0, 18, metadata);

            if (IsAValidLocationForDecoration(pos.X, pos.Y, pos.Z)) {
                return CreateDecorationAt(pos.X, pos.Y, pos.Z, new Random());
            }
            return null;
        }

        protected override IEnumerable<Vector3i> CreateDecorationAt(int blockX, int blockY, int blockZ, Random random) {
            // On the chunk path TreeData is null here, so the id is chosen evenly between 100 and
            // 99; the map path keeps the id set in Decorate.
            TreeData = (TreeData ?? new TreeData(random.Next(2) == 0 ? (byte)100 : (byte)99, 0, 0, 0));
            // The stem fills blockY through blockY + _stemHeight - 1. The cell at blockY is not
            // checked for emptiness and is overwritten.
            for (var i = blockY; i < blockY + _stemHeight; i++) {
                SetBlockData(blockX, i, blockZ, TreeData.Value.TreeLogId, (byte)STEM);
            }

            // The returned positions cover the cap only, not the stem.
            return BuildCanopy(blockX, blockY, blockZ);
        }

        /// <summary>
        /// x and z are offsets from the stem and radius is the current layer's half-width. Edge
        /// tests on z run after those on x, so they win: x -r with z r gives NORTH before the
        /// corner rules. Id 100 on the top layer marks the exact corners as diagonals. Every other
        /// case marks the cells beside each corner, for example x -2, z -3 with radius 3 gives
        /// SOUTH_WEST, because BuildCanopy skips the corners themselves there. Cells still CENTER
        /// below the top become ALL_INSIDE.
        /// </summary>
        protected byte GetMetadata(int x, int y, int z, int radius, bool isTop) {
            var active = CENTER;
            if (x == -radius) {
                active = WEST;
            }
            else if (x == radius) {
                active = EAST;
            }

            if (z == -radius) {
                active = SOUTH;
            }
            else if (z == radius) {
                active = NORTH;
            }

            if (TreeData.Value.TreeLogId == 100 && isTop) {
                if (x == -radius && z == -radius) {
                    active = SOUTH_WEST;
                }
                if (x == radius && z == -radius) {
                    active = SOUTH_EAST;
                }
                if (x == -radius && z == radius) {
                    active = NORTH_WEST;
                }
                if (x == radius && z == radius) {
                    active = NORTH_EAST;
                }
            }
            else {
                if (x == -(radius - 1) && z == -radius || x == -radius && z == -(radius - 1)) {
                    active = SOUTH_WEST;
                }
                if (x == (radius - 1) && z == -radius || x == radius && z == -(radius - 1)) {
                    active = SOUTH_EAST;
                }
                if (x == -(radius - 1) && z == radius || x == -radius && z == (radius - 1)) {
                    active = NORTH_WEST;
                }
                if (x == (radius - 1) && z == radius || x == radius && z == (radius - 1)) {
                    active = NORTH_EAST;
                }
            }

            if (active == CENTER && !isTop) {
                active = ALL_INSIDE;
            }
            return (byte)active;
        }

        protected override bool IsAValidLocationForDecoration(int blockX, int blockY, int blockZ) {
            // Heights of 216 and above are rejected on both paths. On the chunk path the stem must
            // also keep TreeBorderPlace cells from every edge and start at y 2 or higher.
            if (blockY >= 216 ||
                Map == null && (blockY >= 216
                                || blockX < TreeBorderPlace || blockZ < TreeBorderPlace
                                || blockX >= 16 - TreeBorderPlace || blockZ >= 16 - TreeBorderPlace || blockY < 2)) {
                return false;
            }
            var underBlockData = GetBlock(blockX, blockY - 1, blockZ);
            // The block below must be non-empty (id 0 is rejected outright) and must have id 110,
            // id 3 or the biome's top block id.
            if (underBlockData.Id == 0 || underBlockData.Id != 110 && underBlockData.Id != 3 &&
                underBlockData.Id != BiomeLibrary.BiomesList[GetBiome(blockX, blockZ)].TopBlock.Id)
                return false;
            for (var y = (blockY + 1); y <= blockY + _stemHeight; y++) {
                // The radius compares the absolute y with 3, not the height above blockY. Above y
                // 3 each layer up to the cap top must have an empty 7 by 7 square.
                var radius = y > 3 ? 3 : 0;
                for (var xx = (blockX - radius); xx <= (blockX + radius); xx++) {
                    for (var zz = (blockZ - radius); zz <= (blockZ + radius); zz++) {
                        if (!(GetBlock(xx, y, zz).IsEmpty)) {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private IEnumerable<Vector3i> BuildCanopy(int blockX, int blockY, int blockZ) {
            var leaves = new List<Vector3i>();
            // radius here holds _stemHeight and marks the offset of the top cap layer; topHeight
            // is the offset of the lowest cap layer.
            var topHeight = _stemHeight;
            var radius = _stemHeight;
            if (TreeData.Value.TreeLogId == 100) {
                topHeight = _stemHeight - 3;
            }
            for (var y = (blockY + topHeight); y <= (blockY + radius); y++) {
                var currentRadius = 1;
                // Layers below the top have half-width 2 and the top has 1. Id 99 forces 3, and
                // since its topHeight equals _stemHeight it gets only one layer. Example for id
                // 100 with stem 4: layers at offsets 1 to 3 are 5 by 5 rings of 12 cells, and
                // offset 4 is a full 3 by 3.
                if (y < (blockY + radius)) {
                    currentRadius = 2;
                }
                if (TreeData.Value.TreeLogId == 99) {
                    currentRadius = 3;
                }
                var isTop = y == (blockY + radius);
                for (var xx = (blockX - currentRadius); xx <= (blockX + currentRadius); xx++) {
                    for (var zz = (blockZ - currentRadius); zz <= (blockZ + currentRadius); zz++) {
                        // Corners are cut on every layer for id 99 and on lower layers for id 100;
                        // the top of id 100 keeps them.
                        if ((TreeData.Value.TreeLogId == 99 || !isTop) && (xx == (blockX - currentRadius) || xx == (blockX + currentRadius)) &&
                            (zz == (blockZ - currentRadius) || zz == (blockZ + currentRadius))) {
                            continue;
                        }
                        var metadata = GetMetadata(xx - blockX, y - blockY, zz - blockZ, currentRadius, isTop);
                        // Interior cells of lower layers are left out, so the lower layers form
                        // rings around the stem. Cells already occupied, such as the stem, are
                        // skipped.
                        if (y >= (blockY + radius) || metadata != ALL_INSIDE) {
                            if (!GetBlock(xx, y, zz).IsEmpty) {
                                continue;
                            }
                            SetBlockData(xx, y, zz, TreeData.Value.TreeLogId, metadata);
                            leaves.Add(new Vector3i(xx, y, zz));
                        }
                    }
                }
            }
            return leaves;
        }
    }
}
