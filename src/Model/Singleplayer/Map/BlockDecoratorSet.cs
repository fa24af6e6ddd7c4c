/*
 * Maps block ids to the BlockDecorator objects that give blocks their single-player behaviour and
 * drops. The constructor registers a decorator for each listed id. Each one is a plain
 * BlockDecorator, a subclass made through new(), or an instance built with the services it needs.
 * Every registration goes through Add(byte, BlockDecorator), which binds the decorator to the
 * IBlockSet entry with the same id and stores it. If the decorator implements IBlockDynamic, Add
 * also registers it with the tick service. Lookups use the indexer, which falls back to one shared
 * default decorator for unregistered ids. Release hands the put-block service and mob spawner to
 * the caller for release.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Scripts.Model.Singleplayer.Map;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.SinglePlayer;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Map
{
    public class BlockDecoratorSet : IBlockDecoratorSet, IReleasable
    {
        /// <summary>
        /// Holds the decorators registered by the constructor, keyed by block id. Ids without an
        /// entry go to _defaultBlock in the indexer.
        /// </summary>
        private readonly Dictionary<int, BlockDecorator> _blockDict = new Dictionary<int, BlockDecorator>();
        /// <summary>
        /// A single decorator shared by every id that has no entry of its own.
        /// </summary>
        private readonly BlockDecorator _defaultBlock = new BlockDecorator();
        private readonly IBlockSet _blockSet;
        private readonly ITickBlocksService _tickBlocksService;
        private readonly ISingleplayerPutBlockService _putBlockService;
        private readonly IPutBlockMobSpawner _putBlockMobSpawner;

        public BlockDecoratorSet(IBlockSet blockSet, IMap map, ISunLightService sunLightService, IBlocksProcessService blocksProcessService,
            IWeatherService weatherService, IDecoratorFactory decoratorFactory, ITickBlocksService tickBlocksService, ISingleplayerPutBlockService putBlockService, IPutBlockMobSpawner putBlockMobSpawner)
        {
            _blockSet = blockSet;
            _tickBlocksService = tickBlocksService;
            _putBlockService = putBlockService;
            _putBlockMobSpawner = putBlockMobSpawner;
            // Runs before any decorator is registered, so the service receives this set while the
            // dictionary is still empty.
            _putBlockService.Initialize(this);

            // Each Add binds the decorator to the block with that id and stores it. An id can be
            // added only once, because a repeated id makes Dictionary.Add throw.
            Add(255).SetNoDrop();
            Add<DoorBlockDecorator>(117).SetDataDrops(new DropData((short)379));//oak trapdoor
            Add<DoorBlockDecorator>(64).SetDataDrops(new DropData((short)324));//wooden door
            Add(71).SetDataDrops(new DropData((short)330));//iron door
            Add<DoorBlockDecorator>(193).SetDataDrops(new DropData((short)427));//spruce door
            Add<DoorBlockDecorator>(195).SetDataDrops(new DropData((short)429));//jungle door
            Add<DoorBlockDecorator>(194).SetDataDrops(new DropData((short)428));//birch door
            Add(97, new SilverfishBlockDecorator());
            Add(60, new FarmlandBlockDecorator(map, weatherService, blocksProcessService)).SetDataDrops(new DropData((short)3));//farmland
            Add(62).SetDataDrops(new DropData((short)61));//lit furnace
            Add(61).SetDataDrops(new DropData((short)61));//furnace
            Add<LogBlockDecorator>(17);//wood
            // With one count the amount is fixed: every call of GetRandomCount gives 2 of id 126.
            Add(125).SetDataDrops(new DropData(126, 2));//wood slab
            Add(43).SetDataDrops(new DropData(44, 2));//double slab
            Add(47).SetDataDrops(new DropData(340, 3));//book bookshelf 340 
            Add(82).SetDataDrops(new DropData(337, 4));//clay
            // The parameterless DropData has id 0 and a single count of 0, so GetRandomCount
            // always yields 0 for these entries.
            Add(20).SetDataDrops(new DropData());//glass
            Add(102).SetDataDrops(new DropData());//glass
            // With two counts they form an inclusive range, so here 2, 3 or 4 is drawn.
            Add(89).SetDataDrops(new DropData((short)348, 2, 4));//glowstone
            Add(2).SetDataDrops(new DropData((short)3));//grass
            Add(110).SetDataDrops(new DropData((short)3));//mycelium
            Add(208).SetDataDrops(new DropData((short)3));//Grass path
            Add(13).SetDataDrops(new DropData(13), 90).SetDataDrops(new DropData(318), 10);
            Add(79).SetDataDrops(new DropData());//ice
            Add(80).SetDataDrops(new DropData(332, 4));//snow
            Add(78).SetDataDrops(new DropData(332, 1, 8));//snow
            Add(1).SetDataDrops(new DropData((short)4));//stone
            Add<BedBlockDecorator>(26).SetDataDrops(new DropData((short)355));//bed

            #region LiquidBlocks

            // The liquid decorators receive this set while it is still being filled. Ids 9 and 11
            // get only plain decorators.
            Add(8, new WaterBlockDecorator(map, blocksProcessService, tickBlocksService, putBlockService, this)).SetDataDrops(new DropData());//Water
            Add(9).SetDataDrops(new DropData());//Still water
            Add(10, new LavaBlockDecorator(map, blocksProcessService, tickBlocksService, putBlockService, this)).SetDataDrops(new DropData());//Lava
            Add(11).SetDataDrops(new DropData());//Still lava

            #endregion

            Add(16).SetDataDrops(new DropData((short)263));//coal
            Add(56).SetDataDrops(new DropData((short)264));//diamond
            Add(129).SetDataDrops(new DropData((short)133));//emerald
            Add(21).SetDataDrops(new DropData((short)351, 4, 8));//laps
            Add(73).SetDataDrops(new DropData((short)331, 4, 5));//redstone
            Add<LadderBlockDecorator>(65).SetDataDrops(new DropData((short)65));//ladder
            Add<LilypadBlockDecorator>(111).SetDataDrops(new DropData((short)111));//lilypad
            Add<TorchBlockDecorator>(50).SetDataDrops(new DropData((short)50));//torch

            Add(106, new VinesBlockDecorator(map, blocksProcessService)).SetNoDrop();

            Add(83).SetDataDrops(new DropData((short)338));//reed
            Add<HugeMushroomBlockDecorator>(100).SetDataDrops(new DropData(40, 0, 3));//brown mushrroom block
            Add<HugeMushroomBlockDecorator>(99).SetDataDrops(new DropData(39, 0, 3));//red mushrroom block
            Add(141, new CropsBlockDecorator(map, sunLightService, blocksProcessService, this)).SetDataDrops(new DropData(391), new DropData(391, 1, 4));//Carrots
            Add(32).SetDataDrops(new DropData(280, 0, 2));//Dead bush
            // Passing no count switches to weighted counts. The first entry gives 0 at weight 70
            // or 1 at weight 30, and the second gives 0 at weight 90 or 1 at weight 10.
            Add<GrassBlockDecorator>(31).SetDataDrops(new DropData(295).Add(0, 70).Add(1, 30), new DropData(435, 0, 1).Add(0, 90).Add(1, 10));//Grass
            Add<DoublePlantBlockDecorator>(175).SetDataDrops(new DropData(295).Add(0, 70).Add(1, 30), new DropData(435, 0, 1).Add(0, 90).Add(1, 10));//TallGrass
            Add<LeavesBlockDecorator>(18).SetDataDrops(new DropData(6).Add(0, 95).Add(1, 5), new DropData(6).Add(0, 97.5f).Add(1, 2.5f), new DropData(260).Add(0, 99.5f).Add(1, 0.5f)); //Leaves
            Add(103).SetDataDrops(new DropData((short)360, 3, 7));//melon block
            // The trailing argument is 103, the id registered just above. The stem on the next
            // line passes 86, the id registered for PumpkinBlockDecorator further down.
            Add(105, new StemBlockDecorator(map, sunLightService, blocksProcessService, this, 103)).SetDataDrops(new DropData((short)362, 0, 3));//melon steam
            Add(104, new StemBlockDecorator(map, sunLightService, blocksProcessService, this, 86)).SetDataDrops(new DropData((short)361, 0, 3));//pumpkin steam
            Add(112, new CropsBlockDecorator(map, sunLightService, blocksProcessService, this)).SetDataDrops(new DropData((short)372), new DropData((short)372, 2, 4));//Nether wart
            Add(142, new CropsBlockDecorator(map, sunLightService, blocksProcessService, this)).SetDataDrops(new DropData((short)392), new DropData((short)392, 1, 4), new DropData((short)394).Add(0, 98).Add(1, 2.0f));//Potatos
            Add(86, new PumpkinBlockDecorator(map, blocksProcessService, sunLightService, this, putBlockMobSpawner)).SetDataDrops(new DropData((short)86));//Pumpkin
            Add(91, new MobSpawnerBlockDecorator(putBlockMobSpawner)).SetDataDrops(new DropData((short)91));//JackOLantern
            // DropData((short)295, 1) always gives one, while DropData((short)295, 0, 3) draws 0
            // to 3 inclusive.
            Add(59, new CropsBlockDecorator(map, sunLightService, blocksProcessService, this)).SetDataDrops(new DropData((short)295, 1), new DropData((short)295, 0, 3), new DropData((short)296));//Wheat
            Add(207, new BeetrootBlockDecorator(map, sunLightService, blocksProcessService, this)).SetDataDrops(new DropData((short)435, 1), new DropData((short)435, 0, 3), new DropData((short)434));//beetroot
            Add(6, new SaplingBlockDecorator(map, blocksProcessService, decoratorFactory, sunLightService));//Sapling
            Add(30).SetDataDrops(new DropData((short)287));
        }

        /// <summary>
        /// Returns null when the block set has no block for the id. Otherwise it returns the
        /// registered decorator, or the shared _defaultBlock after SetBlock gives it the looked-up
        /// block.
        /// </summary>
        public BlockDecorator this[int id]
        {
            get
            {
                Block block = _blockSet[id];
                if (block == null)
                {
                    return null;
                }

                return _blockDict.ContainsKey(id) ? _blockDict[id] : _defaultBlock.SetBlock(block);
            }
        }

        /// <summary>
        /// Lookup by name is not supported and always throws.
        /// </summary>
        public BlockDecorator this[string name]
        {
            get { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Returns the two services for the caller to release. The decorator dictionary is left as
        /// it is.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return new List<IReleasable> { _putBlockService, _putBlockMobSpawner };
        }

        private BlockDecorator Add(byte id)
        {
            return Add<BlockDecorator>(id);
        }

        private BlockDecorator Add<T>(byte id) where T : BlockDecorator, new()
        {
            T blockDecorator = new T();
            return Add(id, blockDecorator);
        }

        /// <summary>
        /// SetBlock receives whatever _blockSet returns for the id, and the byte id is widened to
        /// the int dictionary key.
        /// </summary>
        private BlockDecorator Add(byte id, BlockDecorator blockDecorator)
        {
            blockDecorator.SetBlock(_blockSet[id]);
            _blockDict.Add(id, blockDecorator);

            // Dynamic decorators, such as VinesBlockDecorator, are registered with the tick
            // service under their block id.
            IBlockDynamic dynamicBlock = blockDecorator as IBlockDynamic;
            if (dynamicBlock != null)
            {
                _tickBlocksService.RegisterDynamicBlock(id, dynamicBlock);
            }

            return blockDecorator;
        }
    }
}
