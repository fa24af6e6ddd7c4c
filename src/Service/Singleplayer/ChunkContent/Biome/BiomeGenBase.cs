/*
 * Holds the per-biome settings and the shared routine that fills one column of a chunk during
 * generation. The constructor sets default surface blocks, a BiomeDecorator and default spawn
 * lists. Subclass constructors run after it and overwrite temperature, surface blocks, decoration
 * entries and spawn lists. GenTerrainBlocks turns the stone in one x,z column into surface and
 * filler layers. Decorate hands the whole chunk to the decorator together with BlockDataFactory.
 * The PickRandom methods return block pairs or tree data chosen with the given Random, and
 * subclasses override them.
 */
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
    using System;
    using Model.Map;
    using Model.Map.Block;
    using Model.Singleplayer;
    using Tools;
    using Planet.Tools.Map;

    public abstract class BiomeGenBase : IBiomeGenBase {
        /// <summary>
        /// Passed to the decorator, and used to build every block that GenerateBiomeTerrain writes.
        /// </summary>
        protected readonly IBlockDataFactory BlockDataFactory;
        
        /// <summary>
        /// The constructor gives the creature and monster lists five entries each and leaves the
        /// water and cave lists empty; subclass constructors then clear or extend them.
        /// </summary>
        protected SpawnList SpawnableCaveCreatureList;
        protected SpawnList SpawnableCreatureList;
        protected SpawnList SpawnableMonsterList;
        protected SpawnList SpawnableWaterCreatureList;

        /// <summary>
        /// Returned unchanged by GetBaseHeight and GetHeightVariation, and read nowhere else in
        /// this class.
        /// </summary>
        private readonly float _baseHeight;
        private readonly float _heightVariation;

        /// <param name="id">Use to store biome index, sync with biome registry</param>
        /// <param name="baseHeight">Base height</param>
        /// <param name="heightVariation">Height variation</param>
        protected BiomeGenBase(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory,
            byte id, float baseHeight, float heightVariation)
        {
            BiomeId = id;

            TopBlock = new ItemKey(blockSet[2].Id); // Grass block

            FillerBlock = new ItemKey(blockSet[3].Id); // Dirt block

            BlockDataFactory = blockDataFactory;

            _baseHeight = baseHeight;
            _heightVariation = heightVariation;

            // The decorator receives this before any subclass constructor body has run, so
            // subclass values such as Temperature are still defaults at that moment; subclasses
            // replace Decorations afterwards.
            BiomeDecorator = new BiomeDecorator(this, decoratorFactory);

            SpawnableMonsterList = new SpawnList();
            SpawnableCreatureList = new SpawnList();
            SpawnableWaterCreatureList = new SpawnList();
            SpawnableCaveCreatureList = new SpawnList();

            SpawnableCreatureList.Add(
                new SpawnListEntry(Enums.EntityType.Sheep, 25, 4, 4));
            SpawnableCreatureList.Add(
                new SpawnListEntry(Enums.EntityType.Cow, 35, 4, 4));
            SpawnableCreatureList.Add(
                new SpawnListEntry(Enums.EntityType.Pig, 25, 4, 4));
            SpawnableCreatureList.Add(
                new SpawnListEntry(Enums.EntityType.Rabbit, 25, 2, 3));
            SpawnableCreatureList.Add(
                new SpawnListEntry(Enums.EntityType.Chicken, 10, 3, 4));
            SpawnableMonsterList.Add(
                new SpawnListEntry(Enums.EntityType.Spider, 2, 1, 3));
            SpawnableMonsterList.Add(
                new SpawnListEntry(Enums.EntityType.Zombie, 100, 4, 4));
            SpawnableMonsterList.Add(
                new SpawnListEntry(Enums.EntityType.Skeleton, 100, 4, 4));
            SpawnableMonsterList.Add(
                new SpawnListEntry(Enums.EntityType.Witch, 5, 1, 2));
            SpawnableMonsterList.Add(
                new SpawnListEntry(Enums.EntityType.Creeper, 25, 1, 3));
        }

        public BiomeDecorator BiomeDecorator { get; protected set; }

        public byte BiomeId { get; private set; }

        public bool IsCanPrecipitate { get; protected set; }

        public float Temperature { get; protected set; }

        public virtual ItemKey TopBlock { get; protected set; }

        public virtual ItemKey FillerBlock { get; protected set; }

        public virtual void Decorate(IChunkContent chunkContent, int chunkMapX, int chunkMapZ, Random random) {
            // Decoration is skipped only if a subclass sets BiomeDecorator to null through the
            // protected setter.
            if (BiomeDecorator != null)
                BiomeDecorator.Decorate(chunkContent, chunkMapX, chunkMapZ, random, BlockDataFactory);
        }

        /// <summary>
        /// Returns the biome's own list instance, so a caller that adds or removes entries changes
        /// this biome for every later lookup. Ambient maps to the cave list, and any other
        /// CreatureType value yields null.
        /// </summary>
        public SpawnList GetSpawnableList(Enums.CreatureType creatureType) {
            switch (creatureType) {
                case Enums.CreatureType.Monster:
                    return SpawnableMonsterList;

                case Enums.CreatureType.Creature:
                    return SpawnableCreatureList;

                case Enums.CreatureType.WaterCreature:
                    return SpawnableWaterCreatureList;

                case Enums.CreatureType.Ambient:
                    return SpawnableCaveCreatureList;
            }
            return null;
        }

        public virtual Couple<byte, byte> PickRandomFlower(Random rand, Vector3i position) {
            // Next(3) returns 1 or 2 in two calls out of three, giving (37, 0); a 0 gives (38, 0).
            return rand.Next(3) > 0 ? new Couple<byte, byte>((byte) 37, 0) : new Couple<byte, byte>((byte) 38, 0);
        }

        public virtual Couple<byte, byte> PickRandomGrass(Random rand, Vector3i position) {
            return new Couple<byte, byte>((byte) 31, 1);
        }

        public virtual TreeData PickRandomTree(Random rand, Vector3i position) {
            return new TreeData(17, 0, 18, 0);
        }

        public virtual Couple<byte, byte> PickRandomDoubleGrass(Random rand, Vector3i position) {
            return new Couple<byte, byte>((byte) 175, 2);
        }

        public virtual float GetBaseHeight() {
            return _baseHeight;
        }

        public virtual float GetHeightVariation() {
            return _heightVariation;
        }

        /// <summary>
        /// x and z may be world coordinates, because GenerateBiomeTerrain masks both to 0..15.
        /// </summary>
        public virtual void GenTerrainBlocks(Random random, IChunkContent chunkContent, int x, int z,
            float noiseValue) {

            GenerateBiomeTerrain(random, chunkContent, x, z, noiseValue);
        }

        public bool IsEqualsTo(IBiomeGenBase biome) {
            // Equality is by runtime type, not by BiomeId: two instances of one class match even
            // with different ids, and a subclass instance never matches a base-class instance.
            return biome == this || (biome != null && GetType() == biome.GetType());
        }

        private void GenerateBiomeTerrain(Random random, IChunkContent chunkContent, int x, int z, float noiseValue) {
            // Reference level for the tests below: the biome's blocks are restored for surfaces in
            // 59..64, top blocks are written at 62 and above, and the id-0 fallback applies below
            // 63.
            int i = 63;
            BlockData[] blocks = chunkContent.Blocks;
            // These locals start from the virtual getters. Once switched to id 0 and stone, they
            // stay that way for later surfaces in the same column until a surface falls in 59..64.
            ItemKey fillerBlock = FillerBlock, topBlock = TopBlock;
            // j counts the filler layers still to write, and -1 means the scan is in air. deep is
            // the filler thickness: noiseValue 6 gives 2 + 3 + [0, 0.25), which truncates to 5,
            // and noiseValue -9 gives 0, which selects the bare-stone branch.
            int j = -1, deep = (int) (noiseValue / 3.0F + 3.0F + random.NextDouble() * 0.25);
            // Masking keeps the column chunk-local, also for negative input: x = -1 becomes 15 and
            // x = 17 becomes 1.
            int x1 = x & 15;
            int z1 = z & 15;

            for (int y = 255; y >= 0; --y) {
                // One Next(5) is drawn for every y, so each column uses at least 256 values. y 0
                // is always replaced, y 1 with odds 4/5, and y 4 only when the draw is 4.
                if (y <= random.Next(5)) {
                    BlockData blockData = BlockDataFactory.CreateBlockData(7, 0, 31);
                    // Index layout: z varies fastest, y steps by 16 and x steps by 1 <<
                    // Chunk.SIZE_YZ_BITS.
                    blocks[z1 + (y << 4) + (x1 << Chunk.SIZE_YZ_BITS)] = blockData;
                    continue;
                }
                BlockData b = blocks[z1 + (y << 4) + (x1 << Chunk.SIZE_YZ_BITS)];
                // Air ends the current run, so the next stone below is treated as a new surface.
                // Any block other than air or stone is left as it is and does not change j.
                if (b.Id == 0) {
                    j = -1;
                } else if (b.Id == BlockFactory.StoneId) {
                    if (j == -1) {
                        if (deep <= 0) {
                            topBlock = new ItemKey(0);
                            fillerBlock = new ItemKey(BlockFactory.StoneId);
                        } else if (y >= i - 4 && y <= i + 1) {
                            fillerBlock = FillerBlock;
                            topBlock = TopBlock;
                        }
                        // A surface below 63 whose top is id 0 gets 79 when Temperature is under
                        // 0.15 and 8 otherwise; ColdTaiga's -0.5, for example, gives 79.
                        if (y < i && topBlock.Id == 0) {
                            topBlock = new ItemKey(Temperature < 0.15f ? 79 : 8);
                        }
                        j = deep;
                        // Surfaces at 62 or above get topBlock. Surfaces below 56 - deep get id 13
                        // and switch the locals to id 0 and stone. All others start with filler.
                        // With deep 3, a surface at 52 gets id 13 and a surface at 53 gets filler.
                        if (y >= i - 1) {
                            b = BlockDataFactory.CreateBlockData((byte) topBlock.Id, (byte) topBlock.Metadata, 31);
                            blocks[z1 + (y << 4) + (x1 << Chunk.SIZE_YZ_BITS)] = b;
                        } else if (y < i - 7 - deep) {
                            topBlock = new ItemKey(0);
                            fillerBlock = new ItemKey(BlockFactory.StoneId);
                            b = BlockDataFactory.CreateBlockData(13, 0, 31);
                            blocks[z1 + (y << 4) + (x1 << Chunk.SIZE_YZ_BITS)] = b;
                        } else {
                            b = BlockDataFactory.CreateBlockData((byte) fillerBlock.Id, (byte) fillerBlock.Metadata, 31);
                            blocks[z1 + (y << 4) + (x1 << Chunk.SIZE_YZ_BITS)] = b;
                        }
                    } else if (j > 0) {
                        j--;
                        b = BlockDataFactory.CreateBlockData((byte) fillerBlock.Id, (byte) fillerBlock.Metadata, 31);
                        blocks[z1 + (y << 4) + (x1 << Chunk.SIZE_YZ_BITS)] = b;
                        // With filler id 12, every time j reaches 0 it is refilled with Next(4)
                        // plus one per level above 63, so at y 70 it becomes 7 to 10. The run
                        // therefore only ends at air, or at or below 63 on a draw of 0.
                        if (j == 0 && fillerBlock.Id == 12) {
                            j = random.Next(4) + UnityEngine.MathU.Max(0, y - 63);
                        }
                    }
                }
            }
        }
    }
}
