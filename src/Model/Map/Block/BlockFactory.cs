/*
 * Holds the numeric ids for blocks and items, and builds configured block objects from those ids.
 * Block ids fit in a byte, from 0x00 to 0xFF. Item ids are shorts starting at 0x100, so the two
 * ranges cannot overlap. Each Create method constructs a new instance with its id, and sometimes a
 * material or a flag. It then sets hardness, resistance, localisation key, texture, item category,
 * palette flag or fuel time through a fluent chain, and casts the chain's result back to the
 * concrete type where needed. The only shared state is the audio controller given to the
 * constructor, which reaches the door blocks; nothing is cached, so every call returns a separate
 * object.
 */
using Planet.Controller.Audio;
using Planet.Enums;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block
{
    /// <summary>
    /// Implements IBlockFactory as a set of parameterless Create methods plus
    /// CreateUnknownBlock(byte), all built the same way: construct, configure, return. Adding a
    /// block means picking a constant value that is not yet taken and writing a Create method that
    /// passes it. The constants below are not kept in numeric order, so check for a clash by value
    /// rather than by position.
    /// </summary>
    public class BlockFactory : IBlockFactory
    {
        /// <summary>
        /// 0xFF is the top of the byte range, and no other block constant here uses it; the largest
        /// real block id is LuckyBlockId at 0xF0. That keeps this id apart from every listed block.
        /// </summary>
        public const byte StubBlockId = 0xFF;
        /// <summary>
        /// AirId and BareHands both hold 0x00, so a comparison against either name matches the
        /// other. These two are the only constants in this class that share a value.
        /// </summary>
        public const byte AirId = 0x00;
        public const byte BareHands = 0x00;
        /// <summary>
        /// Block ids run without gaps from 0x01 here up to AnvilId at 0x91. After that the list is
        /// sparse, and an id such as 0x92 has no constant; here it can only be built through
        /// CreateUnknownBlock.
        /// </summary>
        public const byte StoneId = 0x01;
        public const byte DirtWithGrassId = 0x02;
        public const byte DirtId = 0x03;
        public const byte CobbleId = 0x04;
        public const byte WoodenPlanksId = 0x05;
        public const byte SaplingId = 0x06;
        public const byte BedrockId = 0x07;
        /// <summary>
        /// Water and lava each get a flowing id and a still id. The factory builds all four as
        /// FlowingBlock and gives each pair one shared texture.
        /// </summary>
        public const byte WaterId = 0x08;
        public const byte StillWaterId = 0x09;
        public const byte LavaId = 0x0a;
        public const byte StillLavaId = 0x0b;
        public const byte SandId = 0x0c;
        public const byte GravelId = 0x0d;
        public const byte GoldOreId = 0x0e;
        public const byte IronOreId = 0x0f;
        public const byte CoalOreId = 0x10;
        public const byte WoodId = 0x11;
        public const byte LeavesId = 0x12;
        public const byte SpongeId = 0x13;
        public const byte GlassId = 0x14;
        public const byte LapisLazuliOreId = 0x15;
        public const byte LapisLazuliBlockId = 0x16;
        public const byte DispenserId = 0x17;
        public const byte SandStoneId = 0x18;
        public const byte NoteBlockId = 0x19;
        public const byte BedBlockId = 0x1a;
        public const byte PoweredRailId = 0x1b;
        public const byte DetectorRailId = 0x1c;
        public const byte StickyPistonId = 0x1d;
        public const byte WebId = 0x1e;
        public const byte GrassId = 0x1f;
        public const byte DeadBushId = 0x20;
        public const byte PistonId = 0x21;
        public const byte PistonExtensionId = 0x22;
        public const byte WoolId = 0x23;
        public const byte PistonMovingId = 0x24;
        public const byte DandelionId = 0x25;
        public const byte FlowersId = 0x26;
        public const byte BrownMushroomId = 0x27;
        public const byte RedMushroomId = 0x28;
        public const byte GoldBlockId = 0x29;
        public const byte IronBlockId = 0x2a;
        public const byte DoubleSlabId = 0x2b;
        public const byte SlabId = 0x2c;
        public const byte BrickBlockId = 0x2d;
        public const byte TNTId = 0x2e;
        public const byte BookshelfId = 0x2f;
        public const byte MossStoneId = 0x30;
        public const byte ObsidianId = 0x31;
        public const byte TorchId = 0x32;
        public const byte FireId = 0x33;
        public const byte MobSpawnerBlockId = 0x34;
        public const byte WoodStairsId = 0x35;
        public const byte ChestId = 0x36;
        public const byte RedstoneDustBlockId = 0x37;
        public const byte DiamondOreId = 0x38;
        public const byte DiamondBlockId = 0x39;
        public const byte WorkBenchId = 0x3a;
        public const byte CropsBlockId = 0x3b;
        public const byte FarmlandId = 0x3c;
        public const byte FurnaceId = 0x3d;
        /// <summary>
        /// FurnaceActiveId is paired with FurnaceId. CreateActiveFurnaceBlock passes this id
        /// together with true, and CreateFurnaceBlock passes FurnaceId with false.
        /// </summary>
        public const byte FurnaceActiveId = 0x3e;
        public const byte SignId = 0x3f;
        public const byte WoodDoorId = 0x40;
        public const byte LadderId = 0x41;
        public const byte RailsId = 0x42;
        public const byte StoneStairsId = 0x43;
        public const byte WallSignId = 0x44;
        public const byte LeverId = 0x45;
        public const byte StonePressurePlateId = 0x46;
        public const byte IronDoorId = 0x47;
        public const byte WoodPressurePlateId = 0x48;
        public const byte RedstoneOreId = 0x49;
        public const byte GlowingRestoneOreId = 0x4a;
        public const byte RedTorchOffId = 0x4B;
        public const byte RedTorchOnId = 0x4C;
        public const byte ButtonId = 0x4d;
        public const byte SnowId = 0x4e;
        public const byte IceId = 0x4f;
        public const byte SnowBlockId = 0x50;
        public const byte CactusId = 0x51;
        public const byte ClayBlockId = 0x52;
        public const byte SugarCaneBlockId = 0x53;
        public const byte JukeboxId = 0x54;
        public const byte FenceId = 0x55;
        public const byte PumpkinId = 0x56;
        public const byte NetherrackId = 0x57;
        public const byte SoulSandId = 0x58;
        public const byte GlowStoneId = 0x59;
        public const byte NetherPortalId = 0x5A;
        public const byte JackOLanternId = 0x5B;
        public const byte CakeId = 0x5C;
        public const byte RedStoneRepeaterOffId = 0x5D;
        public const byte RedStoneRepeaterOnId = 0x5E;
        public const byte StainedGlassId = 0x5F;
        public const byte TrapDoorId = 0x60;
        public const byte SilverFishBlockId = 0x61;
        public const byte StoneBrickId = 0x62;
        public const byte HugeBrownMushroomId = 0x63;
        public const byte HugeRedMushroomId = 0x64;
        public const byte IronBarsId = 0x65;
        public const byte GlassPaneId = 0x66;
        public const byte MelonBlockId = 0x67;
        public const byte PumpkinStemId = 0x68;
        public const byte MelonStemId = 0x69;
        public const byte VinesId = 0x6A;
        public const byte FenceGateId = 0x6B;
        public const byte BrickStairsId = 0x6C;
        public const byte StoneBrickStairsId = 0x6D;
        public const byte MyceliumId = 0x6E;
        public const byte LilyPadId = 0x6F;
        public const byte NetherBrickId = 0x70;
        public const byte NetherBrickFenceId = 0x71;
        public const byte NetherBrickStairsId = 0x72;
        public const byte NetherWart = 0x73;
        public const byte EnchantmentTableId = 0x74;
        public const byte BrewingStandId = 0x75;
        public const byte CauldronId = 0x76;
        public const byte EndPortalId = 0x77;
        public const byte EndPortalBoundsId = 0x78;
        public const byte EndStoneId = 0x79;
        public const byte DragonEggId = 0x7A;
        public const byte RedstoneLampOffId = 0x7B;
        public const byte RedstoneLampOnId = 0x7C;
        public const byte DoubleWoodSlabId = 0x7D;
        public const byte WoodSlabId = 0x7E;
        public const byte CocoaId = 0x7F;
        public const byte SandstoneStairsId = 0x80;
        public const byte EmeraldOreId = 0x81;
        public const byte EnderChestId = 0x82;
        public const byte TripwireHookId = 0x83;
        public const byte TripwireId = 0x84;
        public const byte EmeraldBlockId = 0x85;
        public const byte SpruceWoodStairsId = 0x86;
        public const byte BirchWoodStairsId = 0x87;
        public const byte JungleWoodStairsId = 0x88;
        public const byte CommandBlockId = 0x89;
        public const byte Beacon = 0x8A;
        public const byte CobbleStoneWallId = 0x8B;
        public const byte FlowerPotId = 0x8C;
        public const byte CarrotBlockId = 0x8D;
        public const byte PotatoBlockId = 0x8E;
        public const byte WoodButtonId = 0x8F;
        public const byte HeadId = 0x90;
        public const byte AnvilId = 0x91;
        /// <summary>
        /// From here on the block ids have gaps and are not sorted: HayBale (0xAA) is declared
        /// before IronTrapDoorId (0xA7), so read values rather than positions when checking for
        /// free ids.
        /// </summary>
        public const byte StainedClayId = 0x9f;
        public const byte StainedGlassPaneId = 0xa0;
        public const byte SlimeBlockId = 0xa5;
        public const byte HayBale = 0xAA;
        public const byte IronTrapDoorId = 0xA7;
        public const byte CarpetId = 0xAB;
        public const byte HardenedClayId = 0xAC;
        public const byte DoublePlantsId = 0xaf;
        public const byte RedSandstoneId = 0xb3;
        public const byte RedSandstoneStairsId = 0xb4;
        public const byte DoubleRedSandstoneSlabId = 0xb5;
        public const byte RedSandstoneSlabId = 0xb6;
        public const byte SpruceFenceGateId = 0xb7;
        public const byte BirchFenceGateId = 0xb8;
        public const byte JungleFenceGateId = 0xb9;
        public const byte SpruceFenceId = 0xbc;
        public const byte BirchFenceId = 0xbd;
        public const byte JungleFenceId = 0xbe;
        public const byte SpruceDoorId = 0xc1;
        public const byte BirchDoorId = 0xc2;
        public const byte JungleDoorId = 0xc3;
        /// <summary>
        /// TvBlockId and LuckyBlockId are built near the end of the class as plain Block objects
        /// with Dirt material and no item category.
        /// </summary>
        public const byte TvBlockId = 0xc8;
        public const byte BeetrootStemId = 0xCF;
        public const byte GrassPath = 0xD0;
        public const byte BoneBlockId = 0xD8;
        public const byte LuckyBlockId = 0xF0;
        /// <summary>
        /// Item ids are shorts that start at 0x100, one past the largest byte. For example,
        /// IronShovelId is 256 while StubBlockId is 255, so an item id can never equal a block id.
        /// Ids from 0x100 to Slimeball at 0x155 are consecutive.
        /// </summary>
        public const short IronShovelId = 0x100;
        public const short IronPickId = 0x101;
        public const short IronAxeId = 0x102;
        public const short FlintAndSteelId = 0x103;
        public const short AppleId = 0x104;
        public const short BowId = 0x105;
        public const short ArrowId = 0x106;
        public const short CoalId = 0x107;
        public const short DiamondIngotId = 0x108;
        public const short IronIngotId = 0x109;
        public const short GoldIngotId = 0x10a;
        public const short IronSwordId = 0x10b;
        public const short WoodSwordId = 0x10c;
        public const short WoodShovelId = 0x10d;
        public const short WoodPickId = 0x10e;
        public const short WoodAxeId = 0x10f;
        public const short StoneSwordId = 0x110;
        public const short StoneShovelId = 0x111;
        public const short StonePickId = 0x112;
        public const short StoneAxeId = 0x113;
        public const short DiamondSwordId = 0x114;
        public const short DiamondShovelId = 0x115;
        public const short DiamondPickId = 0x116;
        public const short DiamondAxeId = 0x117;
        public const short StickId = 0x118;
        public const short BowlId = 0x119;
        public const short MushroomStewId = 0x11a;
        public const short GoldSwordId = 0x11b;
        public const short GoldShovelId = 0x11c;
        public const short GoldPickId = 0x11d;
        public const short GoldAxeId = 0x11e;
        public const short StringId = 0x11f;
        public const short FeatherId = 0x120;
        public const short Gunpowder = 0x121;
        public const short WoodHoeId = 0x122;
        public const short StoneHoeId = 0x123;
        public const short IronHoeId = 0x124;
        public const short DiamondHoeId = 0x125;
        public const short GoldHoeId = 0x126;
        public const short SeedsId = 0x127;
        public const short WheatId = 0x128;
        public const short BreadId = 0x129;
        public const short LeatherHelmet = 0x12A;
        public const short LeatherChestPlate = 0x12B;
        public const short LeatherLeggins = 0x12C;
        public const short LeatherBoots = 0x12D;
        public const short ChainHelmet = 0x12E;
        public const short ChainChestPlate = 0x12F;
        public const short ChainLeggins = 0x130;
        public const short ChainBoots = 0x131;
        public const short IronHelmet = 0x132;
        public const short IronChestPlate = 0x133;
        public const short IronLeggins = 0x134;
        public const short IronBoots = 0x135;
        public const short DiamondHelmet = 0x136;
        public const short DiamondChestPlate = 0x137;
        public const short DiamondLeggins = 0x138;
        public const short DiamondBoots = 0x139;
        public const short GoldHelmet = 0x13A;
        public const short GoldChestPlate = 0x13B;
        public const short GoldLeggins = 0x13C;
        public const short GoldBoots = 0x13D;
        public const short FlintId = 0x13e;
        public const short RawPorkchopId = 0x13f;
        public const short CookedPorkchopId = 0x140;
        public const short PaintingId = 0x141;
        public const short GoldAppleId = 0x142;
        public const short SignItemId = 0x143;
        public const short WoodDoorItemId = 0x144;
        public const short BucketEmptyId = 0x145;
        public const short BucketWaterId = 0x146;
        public const short BucketLavaId = 0x147;
        public const short MinecartId = 0x148;
        public const short SaddleId = 0x149;
        public const short IronDoorItemId = 0x14a;
        public const short RedstoneDustItemId = 0x14b;
        public const short SnowBallId = 0x14c;
        public const short BoatId = 0x14d;
        public const short LeatherId = 0x14e;
        public const short BucketMilkId = 0x14f;
        public const short BrickId = 0x150;
        public const short ClayId = 0x151;
        public const short SugarCaneId = 0x152;
        public const short PaperId = 0x153;
        public const short BookId = 0x154;
        public const short Slimeball = 0x155;
        /// <summary>
        /// After Slimeball the item ids have gaps. For example, 0x156, 0x157 and 0x159 have no
        /// constant here.
        /// </summary>
        public const short EggId = 0x158;
        public const short FishingRod = 0x15A;
        public const short GlowstoneDust = 0x15C;
        public const short Fish = 0x15d;
        public const short CookedFish = 0x15e;
        public const short Dye = 0x15f;
        public const short BoneId = 0x160;
        public const short SugarId = 0x161;
        public const short CakeItemId = 0x162;
        public const short BedItemId = 0x163;
        public const short CookieId = 0x165;
        public const short ShearsId = 0x167;
        public const short MelonId = 0x168;
        public const short PumpkinSeedsId = 0x169;
        public const short MelonSeedsId = 0x16a;
        public const short RawBeefId = 0x16b;
        public const short SteakId = 0x16c;
        public const short RawChickenId = 0x16d;
        public const short CookedChickenId = 0x16e;
        public const short RottenFleshId = 0x16f;
        public const short BlazeRodId = 0x171;
        public const short GhastTear = 0x172;
        public const short GoldNugget = 0x173;
        public const short NetherWartId = 0x174;
        public const short PotionId = 0x175;
        public const short GlassBottleId = 0x176;
        public const short SpiderEyeId = 0x177;
        public const short FermentedSpiderEye = 0x178;
        public const short BlazePowderId = 0x179;
        public const short MagmaCream = 0x17A;
        public const short BrewingStandItem = 0x17B;
        public const short CauldronItemId = 0x17C;
        public const short GlisteringMelon = 0x17E;
        public const short CarrotId = 0x187;
        public const short PotatoId = 0x188;
        public const short CookedPotatoId = 0x189;
        public const short PoisonousPotatoId = 0x18A;
        public const short GoldenCarrot = 0x18C;
        public const short HeadItemId = 0x18D;
        public const short PumpkinPieId = 0x190;
        public const short RawRabbit = 0x19B;
        public const short CookedRabbit = 0x19C;
        public const short RabbitStew = 0x19D;
        public const short RabbitFoot = 0x19E;
        public const short RabbitHide = 0x19F;
        public const short RawMuttonId = 0x1A7;
        public const short CookedMuttonId = 0x1A8;
        public const short SpruceDoorItemId = 0x1AB;
        public const short BirchDoorItemId = 0x1AC;
        public const short JungleDoorItemId = 0x1AD;
        /// <summary>
        /// SplashItemId (0x1B6) is declared ahead of BeetrootId (0x1B2), so this tail is not in
        /// numeric order either.
        /// </summary>
        public const short SplashItemId = 0x1B6;
        public const short BeetrootId = 0x1B2;
        public const short BeetrootSeeds = 0x1B3;
        public const short BeetrootSoup = 0x1B4;
        public const short TippedArrowId = 0x1B8;

        /// <summary>
        /// This is the factory's only instance state. The constructor sets it once. Only the five
        /// DoorBlock factories (wood, iron, spruce, birch and jungle) read it, passing it into the
        /// DoorBlock constructor, and every other block is built without it.
        /// </summary>
        private IAudioController _audioController;

        /// <summary>
        /// The controller is stored without a check. A null value is kept as it is and handed on
        /// unchanged to each door created later.
        /// </summary>
        public BlockFactory(IAudioController audioController)
        {
	        _audioController = audioController;
        }

        /// <summary>
        /// Builds stone with hardness 1.5 and resistance 30. The setter chain yields a base type,
        /// so the result is cast back to StoneBlock. The same pattern runs through most methods
        /// below, and each cast succeeds only if the chain returns an object of the constructed
        /// type.
        /// </summary>
        public StoneBlock CreateStoneBlock()
        {
            return (StoneBlock) new StoneBlock(StoneId)
                .SetHardness(1.5f)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.StoneBlock)
                .SetTextureName("stone")
                .SetItemCategory(ItemCategory.Stones);
        }

        /// <summary>
        /// Builds the dirt-with-grass block (id 0x02) in the Dirt category, the same category as
        /// plain dirt. Unlike CreateDirtBlock, its chain sets no texture name.
        /// </summary>
        public DirtWithGrassBlock CreateDirtWithGrassBlock()
        {
            return (DirtWithGrassBlock) new DirtWithGrassBlock(DirtWithGrassId)
                .SetHardness(0.6f)
                .SetResistance(3f)
                .SetKeyName(LangResources.Blocks.DirtWithGrassBlock)
                .SetItemCategory(ItemCategory.Dirt);
        }

        /// <summary>
        /// Builds plain dirt with hardness 0.5 and resistance 2.5, in the Dirt category, which it
        /// shares with dirt-with-grass and the grass path.
        /// </summary>
        public DirtBlock CreateDirtBlock()
        {
            return (DirtBlock) new DirtBlock(DirtId)
                .SetHardness(0.5f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.Dirt)
                .SetTextureName("dirt")
                .SetItemCategory(ItemCategory.Dirt);
        }

        /// <summary>
        /// Builds cobblestone as a plain Block, so the material is passed to the constructor and no
        /// cast is needed. Subclass constructors such as StoneBlock(StoneId) take only the id.
        /// </summary>
        public Block CreateCobbleBlock()
        {
            return new Block(CobbleId, BlockMaterial.Stone)
                .SetHardness(2.0f)
                .SetResistance(10f)
                .SetKeyName(LangResources.Blocks.CobbleStone)
                .SetTextureName("cobble")
                .SetItemCategory(ItemCategory.Cobble);
        }

        /// <summary>
        /// Wooden planks also get SetFuelTime(300). The same fuel time is set on logs, the
        /// bookshelf, both chests, the workbench, the fences, the fence gates and the wooden
        /// stairs.
        /// </summary>
        public WoodenPlanksBlock CreateWoodenPlanksBlock()
        {
            return (WoodenPlanksBlock) new WoodenPlanksBlock(WoodenPlanksId)
                .SetHardness(2f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.WoodOakPlanks)
                .SetItemCategory(ItemCategory.Planks)
                .SetFuelTime(300);
        }

        /// <summary>
        /// The sapling constructor takes the Plants material explicitly, alongside the id.
        /// </summary>
        public SaplingBlock CreateSaplingBlock()
        {
            return (SaplingBlock) new SaplingBlock(SaplingId, BlockMaterial.Plants)
                .SetHardness(0.1f)
                .SetResistance(5)
                .SetKeyName(LangResources.Blocks.SaplingOak)
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Bedrock calls SetBlockUnbreakable instead of setting a hardness. Its resistance of
        /// 6000000 is the largest in this factory; obsidian comes next at 6000. It is also flagged
        /// to stay out of the palette.
        /// </summary>
        public Block CreateBedrockBlock()
        {
            return new Block(BedrockId, BlockMaterial.Stone)
                .SetBlockUnbreakable()
                .SetResistance(6000000f)
                .SetKeyName(LangResources.Blocks.BedRock)
                .SetDontAddToPalette(true)
                .SetTextureName("bedrock")
                .SetItemCategory(ItemCategory.Bedrock);
        }

        /// <summary>
        /// Builds flowing water with hardness 500 and no resistance, using the texture "water".
        /// CreateStillWaterBlock uses the same type and texture under StillWaterId, and only the
        /// still one is flagged out of the palette.
        /// </summary>
        public FlowingBlock CreateWaterBlock()
        {
            return (FlowingBlock) new FlowingBlock(WaterId, BlockMaterial.Water)
                .SetHardness(500f)
                .SetKeyName(LangResources.Blocks.Water)
                .SetTextureName("water")
                .SetItemCategory(ItemCategory.Water);
        }

        /// <summary>
        /// Still water matches flowing water except for its id and the palette flag.
        /// </summary>
        public FlowingBlock CreateStillWaterBlock()
        {
            return (FlowingBlock) new FlowingBlock(StillWaterId, BlockMaterial.Water)
                .SetHardness(500f)
                .SetKeyName(LangResources.Blocks.StillWater)
                .SetDontAddToPalette(true)
                .SetTextureName("water")
                .SetItemCategory(ItemCategory.Water);
        }

        /// <summary>
        /// Flowing lava sets hardness 0 and resistance 500. The still variant below sets hardness
        /// 500 and no resistance, so the two chains are not mirror images and each must be edited
        /// on its own.
        /// </summary>
        public FlowingBlock CreateLavaBlock()
        {
            return (FlowingBlock) new FlowingBlock(LavaId, BlockMaterial.Lava)
                .SetHardness(0f)
                .SetResistance(500f)
                .SetKeyName(LangResources.Blocks.Lava)
                .SetTextureName("lava")
                .SetItemCategory(ItemCategory.Lava);
        }

        /// <summary>
        /// Still lava shares the texture "lava" with flowing lava and, like still water, is kept
        /// out of the palette.
        /// </summary>
        public FlowingBlock CreateStillLavaBlock()
        {
            return (FlowingBlock) new FlowingBlock(StillLavaId, BlockMaterial.Lava)
                .SetHardness(500f)
                .SetKeyName(LangResources.Blocks.StillLava)
                .SetDontAddToPalette(true)
                .SetTextureName("lava")
                .SetItemCategory(ItemCategory.Lava);
        }

        /// <summary>
        /// Builds sand in the Sand category, which sandstone and red sandstone also use. The chain
        /// sets no texture name.
        /// </summary>
        public SandBlock CreateSandBlock()
        {
            return (SandBlock) new SandBlock(SandId)
                .SetHardness(0.5f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.Sand)
                .SetItemCategory(ItemCategory.Sand);
        }

        /// <summary>
        /// Builds gravel as its own GravelBlock type, with hardness 0.6 and resistance 3.
        /// </summary>
        public GravelBlock CreateGravelBlock()
        {
            return (GravelBlock) new GravelBlock(GravelId)
                .SetHardness(0.6f)
                .SetResistance(3)
                .SetKeyName(LangResources.Blocks.Gravel)
                .SetTextureName("gravel")
                .SetItemCategory(ItemCategory.Gravel);
        }

        /// <summary>
        /// All the OreBlock factories share the OreBlock category and differ in id, key and
        /// texture. Gold, iron, coal, lapis and diamond ore use hardness 3 and resistance 15;
        /// emerald ore uses 5 and 10.
        /// </summary>
        public OreBlock CreateGoldOreBlock()
        {
            return (OreBlock) new OreBlock(GoldOreId)
                .SetHardness(3)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.Gold)
                .SetTextureName("gold_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds iron ore with the same numbers as gold ore; only the id, key and texture change.
        /// </summary>
        public OreBlock CreateIronOreBlock()
        {
            return (OreBlock) new OreBlock(IronOreId)
                .SetHardness(3)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.Iron)
                .SetTextureName("iron_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds coal ore on the same pattern: OreBlock type, hardness 3, resistance 15.
        /// </summary>
        public OreBlock CreateCoalOreBlock()
        {
            return (OreBlock) new OreBlock(CoalOreId)
                .SetHardness(3)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.Coal)
                .SetTextureName("coal_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds the log under WoodId (0x11) with the WoodOak key. Like planks, it gets a fuel
        /// time of 300.
        /// </summary>
        public LogBlock CreateLogBlock()
        {
            return (LogBlock) new LogBlock(WoodId)
                .SetHardness(2f)
                .SetResistance(10)
                .SetKeyName(LangResources.Blocks.WoodOak)
                .SetItemCategory(ItemCategory.Wood)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds leaves with hardness 0.2 and resistance 1 in the Leaves category. The chain sets
        /// no texture.
        /// </summary>
        public LeavesBlock CreateLeavesBlock()
        {
            return (LeavesBlock) new LeavesBlock(LeavesId)
                .SetHardness(0.2f)
                .SetResistance(1)
                .SetKeyName(LangResources.Blocks.OakLeaves)
                .SetItemCategory(ItemCategory.Leaves);
        }

        /// <summary>
        /// Builds the sponge as a SpongeBlock with hardness 0.6 and resistance 3.
        /// </summary>
        public SpongeBlock CreateSpongeBlock()
        {
            return (SpongeBlock) new SpongeBlock(SpongeId)
                .SetHardness(0.6f)
                .SetResistance(3)
                .SetKeyName(LangResources.Blocks.Sponge)
                .SetTextureName("sponge")
                .SetItemCategory(ItemCategory.Sponge);
        }

        /// <summary>
        /// The GlassBlock constructor takes the Glass material explicitly; the glowstone and glass
        /// pane factories also pass it.
        /// </summary>
        public GlassBlock CreateGlassBlock()
        {
            return (GlassBlock) new GlassBlock(GlassId, BlockMaterial.Glass)
                .SetHardness(0.3f)
                .SetResistance(1.5f)
                .SetKeyName(LangResources.Blocks.Glass)
                .SetTextureName("glass")
                .SetItemCategory(ItemCategory.Glass);
        }

        /// <summary>
        /// Builds lapis ore, one of the OreBlock entries with hardness 3 and resistance 15.
        /// </summary>
        public OreBlock CreateLapisLazuliOreBlock()
        {
            return (OreBlock) new OreBlock(LapisLazuliOreId)
                .SetHardness(3f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.LapisOre)
                .SetTextureName("lapiz_lazuli_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// The lapis block is a plain Block with Stone material and resistance 5. The gold, iron,
        /// diamond and emerald blocks are OreStorageBlock with resistance 30, although all of them
        /// share the OreBlock category.
        /// </summary>
        public Block CreateLapisLazuliBlock()
        {
            return new Block(LapisLazuliBlockId, BlockMaterial.Stone)
                .SetHardness(3f)
                .SetResistance(5)
                .SetKeyName(LangResources.Blocks.LapisBlock)
                .SetTextureName("lapiz_lazuli_block")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds the dispenser as a ContainerBlockDispenser, using the same hardness (3.5) and
        /// resistance (17.5) as the furnaces.
        /// </summary>
        public ContainerBlockDispenser CreateDispenserBlock()
        {
            return (ContainerBlockDispenser) new ContainerBlockDispenser(DispenserId)
                .SetHardness(3.5f)
                .SetResistance(17.5f)
                .SetKeyName(LangResources.Blocks.Dispenser)
                .SetItemCategory(ItemCategory.Dispenser);
        }

        /// <summary>
        /// Builds sandstone with hardness 0.8 and no resistance. The red variant below uses the
        /// same SandStoneBlock type and adds resistance 4.
        /// </summary>
        public SandStoneBlock CreateSandStoneBlock()
        {
            return (SandStoneBlock) new SandStoneBlock(SandStoneId)
                .SetHardness(0.8f)
                .SetKeyName(LangResources.Blocks.SandStone)
                .SetItemCategory(ItemCategory.Sand);
        }

        /// <summary>
        /// Red sandstone differs from sandstone by its id (RedSandstoneId, 0xB3), its key and the
        /// extra resistance value.
        /// </summary>
        public SandStoneBlock CreateRedSandStoneBlock()
        {
            return (SandStoneBlock) new SandStoneBlock(RedSandstoneId)
                .SetHardness(0.8f)
                .SetResistance(4f)
                .SetKeyName(LangResources.Blocks.RedSandStone)
                .SetItemCategory(ItemCategory.Sand);
        }

        /// <summary>
        /// Builds the note block with hardness 0.8 and resistance 4, and the texture "music_block".
        /// </summary>
        public NoteBlock CreateNoteBlock()
        {
            return (NoteBlock) new NoteBlock(NoteBlockId)
                .SetHardness(0.8f)
                .SetResistance(4f)
                .SetKeyName(LangResources.Blocks.NoteBlock)
                .SetTextureName("music_block")
                .SetItemCategory(ItemCategory.NoteBlock);
        }

        /// <summary>
        /// The bed has no item category in its chain and is kept out of the palette.
        /// </summary>
        public BedBlock CreateBedBlock()
        {
            return (BedBlock) new BedBlock(BedBlockId)
                .SetHardness(0.2f)
                .SetResistance(1)
                .SetKeyName(LangResources.Blocks.Bed)
                .SetDontAddToPalette(true)
                .SetTextureName("bed");
        }

        /// <summary>
        /// Builds tall grass with Vines material under GrassId (0x1F). This is a different id from
        /// DirtWithGrassId (0x02).
        /// </summary>
        public GrassBlock CreateGrassBlock()
        {
            return (GrassBlock) new GrassBlock(GrassId, BlockMaterial.Vines)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.TallGrass)
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Builds the double plant, like tall grass, with Vines material and hardness 0.1 in the
        /// Plant category.
        /// </summary>
        public DoublePlantBlock CreateDoublePlantBlock()
        {
            return (DoublePlantBlock) new DoublePlantBlock(DoublePlantsId, BlockMaterial.Vines)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.DoubleTallgrass)
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Constructs a DeadBushBlock but returns it as FlowerBlock, so callers see only
        /// FlowerBlock members. The cast needs the instance to be a FlowerBlock at runtime.
        /// </summary>
        public FlowerBlock CreateDeadBushBlock()
        {
            return (FlowerBlock) new DeadBushBlock(DeadBushId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.DeadBush)
                .SetTextureName("deadbush")
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Builds wool with the texture "wool_0", which the carpet factory uses too.
        /// </summary>
        public WoolBlock CreateWoolBlock()
        {
            return (WoolBlock) new WoolBlock(WoolId)
                .SetHardness(0.8f)
                .SetResistance(4f)
                .SetKeyName(LangResources.Blocks.Wool)
                .SetTextureName("wool_0")
                .SetItemCategory(ItemCategory.Wool);
        }

        /// <summary>
        /// Builds the dandelion as a plain FlowerBlock with the texture "flower".
        /// </summary>
        public FlowerBlock CreateDandelionBlock()
        {
            return (FlowerBlock) new FlowerBlock(DandelionId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.Dandelion)
                .SetTextureName("flower")
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Builds a PoppyBlock under FlowersId with the Rose key, returned as FlowerBlock in the
        /// same way as the dead bush.
        /// </summary>
        public FlowerBlock CreatePoppyBlock()
        {
            return (FlowerBlock) new PoppyBlock(FlowersId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.Rose)
                .SetTextureName("poppy")
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// The brown and red small mushrooms differ only in id, key and texture. Both are
        /// MushroomBlock with hardness 0.1.
        /// </summary>
        public MushroomBlock CreateBrownMushroomBlock()
        {
            return (MushroomBlock) new MushroomBlock(BrownMushroomId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.BrownMushroom)
                .SetTextureName("brown_mushroom")
                .SetItemCategory(ItemCategory.Plant);
        }

        public MushroomBlock CreateRedMushroomBlock()
        {
            return (MushroomBlock) new MushroomBlock(RedMushroomId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.RedMushroom)
                .SetTextureName("red_mushroom")
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// The huge mushroom blocks have no item category and are kept out of the palette; the red
        /// and brown versions differ only in id, key and texture.
        /// </summary>
        public HugeMushroomBlock CreateHugeRedMushroomBlock()
        {
            return (HugeMushroomBlock) new HugeMushroomBlock(HugeRedMushroomId)
                .SetHardness(0.2f)
                .SetKeyName(LangResources.Blocks.HugeRedMushroom)
                .SetDontAddToPalette(true)
                .SetTextureName("mushroom_block_red");
        }

        public HugeMushroomBlock CreateHugeBrownMushroomBlock()
        {
            return (HugeMushroomBlock) new HugeMushroomBlock(HugeBrownMushroomId)
                .SetHardness(0.2f)
                .SetKeyName(LangResources.Blocks.HugeBrownMushroom)
                .SetDontAddToPalette(true)
                .SetTextureName("mushroom_block_brown");
        }

        /// <summary>
        /// The storage blocks share OreStorageBlock and resistance 30, but their hardness differs:
        /// gold 3, iron 5, diamond and emerald 1.
        /// </summary>
        public OreStorageBlock CreateGoldBlock()
        {
            return (OreStorageBlock) new OreStorageBlock(GoldBlockId)
                .SetHardness(3)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.GoldBlock)
                .SetTextureName("gold_block")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        public OreStorageBlock CreateIronBlock()
        {
            return (OreStorageBlock) new OreStorageBlock(IronBlockId)
                .SetHardness(5)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.IronBlock)
                .SetTextureName("iron_block")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// The double slab types are flagged out of the palette and the single slabs are not.
        /// DoubleStoneSlab, DoubleWoodSlab and DoubleRedSandstoneSlab all use the DoubleSlab key.
        /// </summary>
        public DoubleStoneSlabBlock CreateDoubleSlabBlock()
        {
            return (DoubleStoneSlabBlock) new DoubleStoneSlabBlock(DoubleSlabId)
                .SetHardness(2f)
                .SetResistance(10)
                .SetKeyName(LangResources.Blocks.DoubleSlab)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Slabs);
        }

        /// <summary>
        /// Builds the stone slab with hardness 2 and resistance 10. It shares the Slab key and the
        /// Slabs category with the wood and red sandstone slabs.
        /// </summary>
        public StoneSlabBlock CreateSlabBlock()
        {
            return (StoneSlabBlock) new StoneSlabBlock(SlabId)
                .SetHardness(2f)
                .SetResistance(10)
                .SetKeyName(LangResources.Blocks.Slab)
                .SetItemCategory(ItemCategory.Slabs);
        }

        /// <summary>
        /// Builds the wooden double slab with resistance 15 against 10 for the stone one; otherwise
        /// it follows the stone double slab pattern.
        /// </summary>
        public DoubleWoodSlabBlock CreateDoubleWoodSlabBlock()
        {
            return (DoubleWoodSlabBlock) new DoubleWoodSlabBlock(DoubleWoodSlabId)
                .SetHardness(2f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.DoubleSlab)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Slabs);
        }

        /// <summary>
        /// Builds the wooden slab with resistance 15. Unlike the other wooden blocks here, it sets
        /// no fuel time.
        /// </summary>
        public WoodSlabBlock CreateWoodSlabBlock()
        {
            return (WoodSlabBlock) new WoodSlabBlock(WoodSlabId)
                .SetHardness(2f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.Slab)
                .SetItemCategory(ItemCategory.Slabs);
        }

        /// <summary>
        /// Builds the red sandstone slab with the same numbers as the wooden slab (hardness 2,
        /// resistance 15).
        /// </summary>
        public RedSandstoneSlabBlock CreateRedSandstoneSlabBlock()
        {
            return (RedSandstoneSlabBlock) new RedSandstoneSlabBlock(RedSandstoneSlabId)
                .SetHardness(2f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.Slab)
                .SetItemCategory(ItemCategory.Slabs);
        }

        /// <summary>
        /// The red sandstone double slab follows the other double slabs: DoubleSlab key, out of the
        /// palette, Slabs category.
        /// </summary>
        public DoubleRedSandstoneSlabBlock CreateDoubleRedSandstoneSlabBlock()
        {
            return (DoubleRedSandstoneSlabBlock) new DoubleRedSandstoneSlabBlock(DoubleRedSandstoneSlabId)
                .SetHardness(2f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.DoubleSlab)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Slabs);
        }

        /// <summary>
        /// Builds brick as a plain Block with Stone material. Its BrickBlock category is also used
        /// by stone brick and nether brick.
        /// </summary>
        public Block CreateBrickBlock()
        {
            return new Block(BrickBlockId, BlockMaterial.Stone)
                .SetHardness(2f)
                .SetResistance(10f)
                .SetKeyName(LangResources.Blocks.BrickBlock)
                .SetTextureName("brick")
                .SetItemCategory(ItemCategory.BrickBlock);
        }

        /// <summary>
        /// Builds TNT with hardness 0.1 and no resistance set in the chain.
        /// </summary>
        public TNTBlock CreateTNTBlock()
        {
            return (TNTBlock) new TNTBlock(TNTId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.TNTBlock)
                .SetItemCategory(ItemCategory.TNT);
        }

        /// <summary>
        /// The bookshelf is the only stone-category-free block here with resistance 7.5. It also
        /// carries the wooden fuel time of 300.
        /// </summary>
        public BookshelfBlock CreateBookshelfBlock()
        {
            return (BookshelfBlock) new BookshelfBlock(BookshelfId)
                .SetHardness(1.5f)
                .SetResistance(7.5f)
                .SetKeyName(LangResources.Blocks.BookShelf)
                .SetTextureName("bookshelf")
                .SetItemCategory(ItemCategory.Bookshelf)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds moss stone as a plain Stone-material Block in the Stones category, the same
        /// category as stone.
        /// </summary>
        public Block CreateMossStoneBlock()
        {
            return new Block(MossStoneId, BlockMaterial.Stone)
                .SetHardness(2f)
                .SetResistance(10f)
                .SetKeyName(LangResources.Blocks.MossStone)
                .SetTextureName("moss_stone")
                .SetItemCategory(ItemCategory.Stones);
        }

        /// <summary>
        /// Builds obsidian with hardness 50, the highest hardness set in this factory, and
        /// resistance 6000.
        /// </summary>
        public ObsidianBlock CreateObsidianBlock()
        {
            return (ObsidianBlock) new ObsidianBlock(ObsidianId)
                .SetHardness(50f)
                .SetResistance(6000f)
                .SetKeyName(LangResources.Blocks.Obsidian)
                .SetTextureName("obsidian")
                .SetItemCategory(ItemCategory.Obsidian);
        }

        /// <summary>
        /// Builds the torch with hardness 0.1 and no resistance, in the Torch category.
        /// </summary>
        public TorchBlock CreateTorchBlock()
        {
            return (TorchBlock) new TorchBlock(TorchId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.Torch)
                .SetTextureName("torch")
                .SetItemCategory(ItemCategory.Torch);
        }

        /// <summary>
        /// Builds the chest with hardness 2.5 and resistance 12.5, the same as the workbench, and a
        /// fuel time of 300.
        /// </summary>
        public ChestBlock CreateChestBlock()
        {
            return (ChestBlock) new ChestBlock(ChestId)
                .SetHardness(2.5f)
                .SetResistance(12.5f)
                .SetKeyName(LangResources.Blocks.Chest)
                .SetItemCategory(ItemCategory.Chest)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds a PrivateChestBlock under EnderChestId with hardness 22.5 and no resistance. It
        /// shares the Chest category and the fuel time with the ordinary chest.
        /// </summary>
        public PrivateChestBlock CreatePrivateChestBlock()
        {
            return (PrivateChestBlock) new PrivateChestBlock(EnderChestId)
                .SetHardness(22.5f)
                .SetKeyName(LangResources.Blocks.PrivateChest)
                .SetItemCategory(ItemCategory.Chest)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds diamond ore on the shared ore pattern with hardness 3 and resistance 15.
        /// </summary>
        public OreBlock CreateDiamondOreBlock()
        {
            return (OreBlock) new OreBlock(DiamondOreId)
                .SetHardness(3f)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.DiamondOre)
                .SetTextureName("diamond_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds the diamond block as an OreStorageBlock with hardness 1.
        /// </summary>
        public OreStorageBlock CreateDiamondBlock()
        {
            return (OreStorageBlock) new OreStorageBlock(DiamondBlockId)
                .SetHardness(1f)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.DiamondBlock)
                .SetTextureName("diamond_block")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds the emerald block under EmeraldBlockId (0x85) with the same numbers as the
        /// diamond block.
        /// </summary>
        public OreStorageBlock CreateEmeraldBlock()
        {
            return (OreStorageBlock) new OreStorageBlock(EmeraldBlockId)
                .SetHardness(1f)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.EmeraldBlock)
                .SetTextureName("emerald_block")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// Builds the workbench with the same hardness and resistance as the chest, and the wooden
        /// fuel time.
        /// </summary>
        public WorkbenchBlock CreateWorkbenchBlock()
        {
            return (WorkbenchBlock) new WorkbenchBlock(WorkBenchId)
                .SetHardness(2.5f)
                .SetResistance(12.5f)
                .SetKeyName(LangResources.Blocks.WorkBench)
                .SetItemCategory(ItemCategory.WorkBench)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the crops block, kept out of the palette, with its own CropsBlock category.
        /// </summary>
        public CropsBlock CreateCropsBlock()
        {
            return (CropsBlock) new CropsBlock(CropsBlockId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.Crops)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.CropsBlock);
        }

        /// <summary>
        /// Builds farmland with hardness 0.6 and resistance 3.
        /// </summary>
        public FarmlandBlock CreateFarmlandBlock()
        {
            return (FarmlandBlock) new FarmlandBlock(FarmlandId)
                .SetHardness(.6f)
                .SetResistance(3f)
                .SetKeyName(LangResources.Blocks.Farmland)
                .SetItemCategory(ItemCategory.Farmland);
        }

        /// <summary>
        /// The boolean constructor argument goes together with the id: false with FurnaceId here,
        /// true with FurnaceActiveId in CreateActiveFurnaceBlock. Changing one without the other
        /// gives a furnace whose id and flag disagree. Only the active one is hidden from the
        /// palette.
        /// </summary>
        public FurnaceBlock CreateFurnaceBlock()
        {
            return (FurnaceBlock) new FurnaceBlock(FurnaceId, false)
                .SetHardness(3.5f)
                .SetResistance(17.5f)
                .SetKeyName(LangResources.Blocks.Furnace)
                .SetItemCategory(ItemCategory.Furnace);
        }

        /// <summary>
        /// The active furnace uses the same numbers and category as the idle one, with its own key.
        /// </summary>
        public FurnaceBlock CreateActiveFurnaceBlock()
        {
            return (FurnaceBlock) new FurnaceBlock(FurnaceActiveId, true)
                .SetHardness(3.5f)
                .SetResistance(17.5f)
                .SetKeyName(LangResources.Blocks.FurnaceActive)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Furnace);
        }

        /// <summary>
        /// Passes the stored audio controller to the wooden door along with Wood material. The oak
        /// door uses hardness 3, while the iron, spruce, birch and jungle doors use 5. All doors
        /// are kept out of the palette.
        /// </summary>
        public DoorBlock CreateWoodDoorBlock()
        {
            return (DoorBlock) new DoorBlock(WoodDoorId, BlockMaterial.Wood, _audioController)
                .SetHardness(3f)
                .SetKeyName(LangResources.Blocks.WoodenDoor)
                .SetDontAddToPalette(true)
                .SetTextureName("doorwood")
                .SetItemCategory(ItemCategory.Doors);
        }

        /// <summary>
        /// Builds the ladder with hardness 0.4 and resistance 2.
        /// </summary>
        public LadderBlock CreateLadderBlock()
        {
            return (LadderBlock) new LadderBlock(LadderId)
                .SetHardness(0.4f)
                .SetResistance(2f)
                .SetKeyName(LangResources.Blocks.Ladder)
                .SetTextureName("ladder")
                .SetItemCategory(ItemCategory.Ladder);
        }

        /// <summary>
        /// The iron door differs from the wooden one in material (Iron), hardness (5) and texture,
        /// and gets the same audio controller.
        /// </summary>
        public DoorBlock CreateIronDoorBlock()
        {
            return (DoorBlock) new DoorBlock(IronDoorId, BlockMaterial.Iron, _audioController)
                .SetHardness(5f)
                .SetKeyName(LangResources.Blocks.IronDoor)
                .SetDontAddToPalette(true)
                .SetTextureName("dooriron")
                .SetItemCategory(ItemCategory.Doors);
        }

        /// <summary>
        /// The constructor flag is false for this id. No other factory method here passes
        /// RedstoneOreBlock a different combination.
        /// </summary>
        public RedstoneOreBlock CreateRedstoneOreBlock()
        {
            return (RedstoneOreBlock) new RedstoneOreBlock(RedstoneOreId, false)
                .SetHardness(3)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.RedStoneOre)
                .SetTextureName("redstone_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }

        /// <summary>
        /// The snow plate passes Snow material explicitly and shares the texture "snow" and the
        /// Snow category with the full snow block below.
        /// </summary>
        public SnowPlateBlock CreateSnowPlateBlock()
        {
            return (SnowPlateBlock) new SnowPlateBlock(SnowId, BlockMaterial.Snow)
                .SetHardness(0.2f)
                .SetResistance(0.5f)
                .SetKeyName(LangResources.Blocks.Snow)
                .SetTextureName("snow")
                .SetItemCategory(ItemCategory.Snow);
        }

        /// <summary>
        /// Builds ice with hardness 0.2 and resistance 2.5.
        /// </summary>
        public IceBlock CreateIceBlock()
        {
            return (IceBlock) new IceBlock(IceId)
                .SetHardness(.2f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.Ice)
                .SetTextureName("ice")
                .SetItemCategory(ItemCategory.Ice);
        }

        /// <summary>
        /// The full snow block has the same hardness as the snow plate but resistance 1 instead of
        /// 0.5.
        /// </summary>
        public SnowBlock CreateSnowBlock()
        {
            return (SnowBlock) new SnowBlock(SnowBlockId)
                .SetHardness(.2f)
                .SetResistance(1f)
                .SetKeyName(LangResources.Blocks.SnowBlock)
                .SetTextureName("snow")
                .SetItemCategory(ItemCategory.Snow);
        }

        /// <summary>
        /// Builds the cactus in the Plant category. The chain sets no texture.
        /// </summary>
        public CactusBlock CreateCactusBlock()
        {
            return (CactusBlock) new CactusBlock(CactusId)
                .SetHardness(.4f)
                .SetResistance(2f)
                .SetKeyName(LangResources.Blocks.Cactus)
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// The slime block is constructed with Clay material and hardness 0.1, with no resistance
        /// set.
        /// </summary>
        public SlimeBlock CreateSlimeBlock()
        {
            return (SlimeBlock) new SlimeBlock(SlimeBlockId, BlockMaterial.Clay)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.SlimeBlock)
                .SetTextureName("slime")
                .SetItemCategory(ItemCategory.Slime);
        }

        /// <summary>
        /// Builds clay in the ClayBlock category, which the stained and hardened clay factories
        /// also use.
        /// </summary>
        public ClayBlock CreateClayBlock()
        {
            return (ClayBlock) new ClayBlock(ClayBlockId)
                .SetHardness(0.6f)
                .SetResistance(3)
                .SetKeyName(LangResources.Blocks.Clay)
                .SetTextureName("clay")
                .SetItemCategory(ItemCategory.ClayBlock);
        }

        /// <summary>
        /// Sugar cane is kept out of the palette. Its block id (0x53) is separate from the
        /// SugarCaneId item (0x152).
        /// </summary>
        public SugarCaneBlock CreateSugarCaneBlock()
        {
            return (SugarCaneBlock) new SugarCaneBlock(SugarCaneBlockId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.SugarCane)
                .SetDontAddToPalette(true)
                .SetTextureName("sugar_cane")
                .SetItemCategory(ItemCategory.SugarCaneBlock);
        }

        /// <summary>
        /// Builds the jukebox with hardness 2 and resistance 30.
        /// </summary>
        public JukeBoxBlock CreateJukeBoxBlock()
        {
            return (JukeBoxBlock) new JukeBoxBlock(JukeboxId)
                .SetHardness(2f)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.JukeBox)
                .SetItemCategory(ItemCategory.Jukebox);
        }

        /// <summary>
        /// PumpkinBlock takes a boolean next to the id: false for the plain pumpkin here, true with
        /// JackOLanternId in CreateJackOLanternBlock. Both share hardness 1, resistance 5 and the
        /// Plant category.
        /// </summary>
        public PumpkinBlock CreatePumpkinBlock()
        {
            return (PumpkinBlock) new PumpkinBlock(PumpkinId, false)
                .SetHardness(1f)
                .SetResistance(5f)
                .SetKeyName(LangResources.Blocks.Pumpkin)
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Builds netherrack with hardness 0.4 and resistance 2.
        /// </summary>
        public NetherrackBlock CreateNetherrackBlock()
        {
            return (NetherrackBlock) new NetherrackBlock(NetherrackId)
                .SetHardness(.4f)
                .SetResistance(2f)
                .SetKeyName(LangResources.Blocks.NetherRack)
                .SetTextureName("netherrack")
                .SetItemCategory(ItemCategory.Netherrack);
        }

        /// <summary>
        /// Builds soul sand with hardness 0.5 and resistance 2.5.
        /// </summary>
        public SoulSandBlock CreateSoulSandBlock()
        {
            return (SoulSandBlock) new SoulSandBlock(SoulSandId)
                .SetHardness(.5f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.SoulSand)
                .SetTextureName("soulsand")
                .SetItemCategory(ItemCategory.SoulSand);
        }

        /// <summary>
        /// Glowstone is constructed with Glass material and takes glass's hardness (0.3) and
        /// resistance (1.5).
        /// </summary>
        public GlowStoneBlock CreateGlowStoneBlock()
        {
            return (GlowStoneBlock) new GlowStoneBlock(GlowStoneId, BlockMaterial.Glass)
                .SetHardness(.3f)
                .SetResistance(1.5f)
                .SetKeyName(LangResources.Blocks.GlowStone)
                .SetTextureName("glowstone")
                .SetItemCategory(ItemCategory.GlowStone);
        }

        /// <summary>
        /// Returns the portal as a plain Block with no cast. It sets no hardness, resistance or
        /// item category, only the key, the texture and the palette flag.
        /// </summary>
        public Block CreatePortalBlock()
        {
            return new PortalBlock(NetherPortalId)
                .SetKeyName(LangResources.Blocks.Portal)
                .SetTextureName("portal")
                .SetDontAddToPalette(true);
        }

        /// <summary>
        /// The jack-o-lantern differs from the pumpkin only by its id, its key and the true flag.
        /// </summary>
        public PumpkinBlock CreateJackOLanternBlock()
        {
            return (PumpkinBlock) new PumpkinBlock(JackOLanternId, true)
                .SetHardness(1f)
                .SetResistance(5f)
                .SetKeyName(LangResources.Blocks.LanternPumpkin)
                .SetItemCategory(ItemCategory.Plant);
        }
        
        /// <summary>
        /// The monster egg uses SilverFishBlockId and the texture "stone", the same texture as
        /// plain stone, and is kept out of the palette.
        /// </summary>
        public MonsterEggBlock CreateMonsterEggBlock()
        {
            return (MonsterEggBlock) new MonsterEggBlock((byte) BlockFactory.SilverFishBlockId)
                .SetHardness(1.5f)
                .SetKeyName(LangResources.Blocks.StoneBrickMonsterEgg)
                .SetDontAddToPalette(true)
                .SetTextureName("stone")
                .SetItemCategory(ItemCategory.Fish);
        }
        
        /// <summary>
        /// Builds stone brick with hardness 1.5 and resistance 30, like stone, but in the
        /// BrickBlock category.
        /// </summary>
        public StoneBrickBlock CreateStoneBrickBlock()
        {
            return (StoneBrickBlock) new StoneBrickBlock(StoneBrickId)
                .SetHardness(1.5f)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.StoneBrick)
                .SetTextureName("stone_brick")
                .SetItemCategory(ItemCategory.BrickBlock);
        }

        /// <summary>
        /// Builds the melon block with the pumpkin's hardness and resistance.
        /// </summary>
        public MelonBlock CreateMelonBlock()
        {
            return (MelonBlock) new MelonBlock(MelonBlockId)
                .SetHardness(1f)
                .SetResistance(5f)
                .SetKeyName(LangResources.Blocks.MelonBlock)
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// The second constructor argument ties the stem to another block id: PumpkinId here,
        /// MelonBlockId for the melon stem below. Both stems are kept out of the palette.
        /// </summary>
        public StemBlock CreatePumpkinStemBlock()
        {
            return (StemBlock) new StemBlock(PumpkinStemId, PumpkinId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.PumpkinStem)
                .SetDontAddToPalette(true)
                .SetTextureName("pumpkin_seeds")
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Builds the melon stem the same way as the pumpkin stem, with MelonStemId and
        /// MelonBlockId.
        /// </summary>
        public StemBlock CreateMeloneStemBlock()
        {
            return (StemBlock) new StemBlock(MelonStemId, MelonBlockId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.MelonStem)
                .SetDontAddToPalette(true)
                .SetTextureName("melon_seeds")
                .SetItemCategory(ItemCategory.Plant);
        }

        /// <summary>
        /// Builds vines with hardness 0.2 and resistance 1 in the Vines category.
        /// </summary>
        public VinesBlock CreateVinesBlock()
        {
            return (VinesBlock) new VinesBlock(VinesId)
                .SetHardness(0.2f)
                .SetResistance(1f)
                .SetKeyName(LangResources.Blocks.Vines)
                .SetTextureName("vines")
                .SetItemCategory(ItemCategory.Vines);
        }

        /// <summary>
        /// Builds mycelium with dirt's resistance (2.5) and hardness 0.6.
        /// </summary>
        public MyceliumBlock CreateMyceliumBlock()
        {
            return (MyceliumBlock) new MyceliumBlock(MyceliumId)
                .SetHardness(0.6f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.MyceliumBlock)
                .SetItemCategory(ItemCategory.Mycelium);
        }

        /// <summary>
        /// Builds nether brick as a plain Stone-material Block with the same numbers as brick.
        /// </summary>
        public Block CreateNetherBrickBlock()
        {
            return new Block(NetherBrickId, BlockMaterial.Stone)
                .SetHardness(2f)
                .SetResistance(10f)
                .SetKeyName(LangResources.Blocks.NetherBrick)
                .SetTextureName("nether_brick")
                .SetItemCategory(ItemCategory.BrickBlock);
        }
        
        /// <summary>
        /// Emerald ore is the one OreBlock with hardness 5 and resistance 10 instead of 3 and 15.
        /// </summary>
        public OreBlock CreateEmeraldOreBlock()
        {
            return (OreBlock) new OreBlock(EmeraldOreId)
                .SetHardness(5f)
                .SetResistance(10)
                .SetKeyName(LangResources.Blocks.Emerald)
                .SetTextureName("emerald_ore")
                .SetItemCategory(ItemCategory.OreBlock);
        }
        
        /// <summary>
        /// The carrot block uses CarrotBlockId (0x8D), separate from the CarrotId item (0x187), and
        /// is kept out of the palette.
        /// </summary>
        public CarrotBlock CreateCarrotBlock()
        {
            return (CarrotBlock) new CarrotBlock(CarrotBlockId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.Carrot)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.CarrotBlock);
        }

        /// <summary>
        /// The potato block uses PotatoBlockId (0x8E), separate from the PotatoId item (0x188).
        /// </summary>
        public PotatoBlock CreatePotatoBlock()
        {
            return (PotatoBlock) new PotatoBlock(PotatoBlockId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.Potato)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.PotatoBlock);
        }
        
        /// <summary>
        /// The beetroot block uses BeetrootStemId (0xCF), while BeetrootId (0x1B2) is the item.
        /// </summary>
        public BeetrootBlock CreateBeetrootBlock()
        {
            return (BeetrootBlock) new BeetrootBlock(BeetrootStemId)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.BeetrootCrops)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.BeetrootBlock);
        }

        /// <summary>
        /// Both trapdoors use TrapDoorBlock. The wooden one passes Wood material and resistance 15;
        /// the iron one below passes Iron and 25.
        /// </summary>
        public TrapDoorBlock CreateTrapDoorBlock()
        {
            return (TrapDoorBlock) new TrapDoorBlock(TrapDoorId, BlockMaterial.Wood)
                .SetHardness(3f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.TrapDoor)
                .SetItemCategory(ItemCategory.TrapDoor);
        }

        /// <summary>
        /// Builds the iron trapdoor with the same hardness as the wooden one.
        /// </summary>
        public TrapDoorBlock CreateIronTrapDoorBlock()
        {
            return (TrapDoorBlock) new TrapDoorBlock(IronTrapDoorId, BlockMaterial.Iron)
                .SetHardness(3f)
                .SetResistance(25f)
                .SetKeyName(LangResources.Blocks.IronTrapDoor)
                .SetItemCategory(ItemCategory.TrapDoor);
        }

        /// <summary>
        /// The four fence factories differ only in id, key and texture. All of them use hardness 2,
        /// resistance 15 and a fuel time of 300.
        /// </summary>
        public FenceBlock CreateFenceBlock()
        {
            return (FenceBlock) new FenceBlock(FenceId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.Fence)
                .SetTextureName("fence")
                .SetItemCategory(ItemCategory.Fences)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the spruce fence under SpruceFenceId (0xBC).
        /// </summary>
        public FenceBlock CreateSpruceFenceBlock()
        {
            return (FenceBlock) new FenceBlock(SpruceFenceId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.SpruceFence)
                .SetTextureName("fence_spruce")
                .SetItemCategory(ItemCategory.Fences)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the birch fence under BirchFenceId (0xBD).
        /// </summary>
        public FenceBlock CreateBirchFenceBlock()
        {
            return (FenceBlock) new FenceBlock(BirchFenceId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.BirchFence)
                .SetTextureName("fence_birch")
                .SetItemCategory(ItemCategory.Fences)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the jungle fence under JungleFenceId (0xBE).
        /// </summary>
        public FenceBlock CreateJungleFenceBlock()
        {
            return (FenceBlock) new FenceBlock(JungleFenceId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.JungleFence)
                .SetTextureName("fence_jungle")
                .SetItemCategory(ItemCategory.Fences)
                .SetFuelTime(300);
        }

        /// <summary>
        /// The four fence gate factories follow the fence pattern with their own ids, keys,
        /// textures and the FenceGates category.
        /// </summary>
        public FenceGateBlock CreateFenceGateBlock()
        {
            return (FenceGateBlock) new FenceGateBlock(FenceGateId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.FenceGate)
                .SetTextureName("fence_gate")
                .SetItemCategory(ItemCategory.FenceGates)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the hay bale under the HayBale constant (0xAA) in the Wheat category.
        /// </summary>
        public HayBaleBlock CreateHayBaleBlock()
        {
            return (HayBaleBlock) new HayBaleBlock(HayBale)
                .SetHardness(0.5f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.HayBale)
                .SetTextureName("hay_bale")
                .SetItemCategory(ItemCategory.Wheat);
        }

        /// <summary>
        /// Builds the spruce fence gate, the same as the oak gate apart from id, key and texture.
        /// </summary>
        public FenceGateBlock CreateSpruceFenceGateBlock()
        {
            return (FenceGateBlock) new FenceGateBlock(SpruceFenceGateId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.SpruceFenceGate)
                .SetTextureName("fence_gate_spruce")
                .SetItemCategory(ItemCategory.FenceGates)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the birch fence gate on the same pattern.
        /// </summary>
        public FenceGateBlock CreateBirchFenceGateBlock()
        {
            return (FenceGateBlock) new FenceGateBlock(BirchFenceGateId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.BirchFenceGate)
                .SetTextureName("fence_gate_birch")
                .SetItemCategory(ItemCategory.FenceGates)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds the jungle fence gate on the same pattern.
        /// </summary>
        public FenceGateBlock CreateJungleFenceGateBlock()
        {
            return (FenceGateBlock) new FenceGateBlock(JungleFenceGateId)
                .SetHardness(2f)
                .SetResistance(15f)
                .SetKeyName(LangResources.Blocks.JungleFenceGate)
                .SetTextureName("fence_gate_jungle")
                .SetItemCategory(ItemCategory.FenceGates)
                .SetFuelTime(300);
        }
        
        /// <summary>
        /// This chain sets no key name, and neither do the stained glass, stained glass pane and
        /// carpet chains. The other values match hardened clay.
        /// </summary>
        public StainedClayBlock CreateStainedClayBlock()
        {
            return (StainedClayBlock) new StainedClayBlock(StainedClayId)
                .SetHardness(1.25f)
                .SetResistance(30f)
                .SetTextureName("stained_clay_0")
                .SetItemCategory(ItemCategory.ClayBlock);
        }
        
        /// <summary>
        /// Builds hardened clay with hardness 1.25 and resistance 30 in the ClayBlock category.
        /// </summary>
        public HardenedClayBlock CreateHardenedClayBlock()
        {
            return (HardenedClayBlock) new HardenedClayBlock(HardenedClayId)
                .SetHardness(1.25f)
                .SetResistance(30f)
                .SetKeyName(LangResources.Blocks.HardenedClay)
                .SetTextureName("hardened_clay")
                .SetItemCategory(ItemCategory.ClayBlock);
        }

        /// <summary>
        /// The brewing stand passes its own BrewingStand material, uses the texture "stone" and is
        /// kept out of the palette.
        /// </summary>
        public BrewingStandBlock CreateBrewingStandBlock()
        {
            return (BrewingStandBlock) new BrewingStandBlock(BrewingStandId, BlockMaterial.BrewingStand)
                .SetHardness(0.5f)
                .SetResistance(2.5f)
                .SetKeyName(LangResources.Blocks.BrewingStand)
                .SetTextureName("stone")
                .SetItemCategory(ItemCategory.BrewingStand)
                .SetDontAddToPalette(true);
        }

        /// <summary>
        /// Plain StairsBlock variants take their material from the constructor. Wood-material
        /// stairs get resistance 15 and a fuel time of 300; Stone-material ones get resistance 30
        /// and no fuel time.
        /// </summary>
        public StairsBlock CreateWoodStairsBlock()
        {
            return (StairsBlock) new StairsBlock(WoodStairsId, BlockMaterial.Wood)
                .SetHardness(2)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.WoodStairs)
                .SetTextureName("wood")
                .SetItemCategory(ItemCategory.Stairs)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds stone stairs with the texture "cobble", the same texture as cobblestone.
        /// </summary>
        public StairsBlock CreateStoneStairsBlock()
        {
            return (StairsBlock) new StairsBlock(StoneStairsId, BlockMaterial.Stone)
                .SetHardness(2)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.StoneStairs)
                .SetTextureName("cobble")
                .SetItemCategory(ItemCategory.Stairs);
        }

        /// <summary>
        /// Builds brick stairs with Stone material and the texture "brick".
        /// </summary>
        public StairsBlock CreateBrickStairsBlock()
        {
            return (StairsBlock) new StairsBlock(BrickStairsId, BlockMaterial.Stone)
                .SetHardness(2)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.BrickStairs)
                .SetTextureName("brick")
                .SetItemCategory(ItemCategory.Stairs);
        }

        /// <summary>
        /// Builds nether brick stairs with the texture "nether_brick".
        /// </summary>
        public StairsBlock CreateNetherBrickStairsBlock()
        {
            return (StairsBlock) new StairsBlock(NetherBrickStairsId, BlockMaterial.Stone)
                .SetHardness(2)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.NetherBrickStairs)
                .SetTextureName("nether_brick")
                .SetItemCategory(ItemCategory.Stairs);
        }

        /// <summary>
        /// Builds stone brick stairs with the texture "stone_brick".
        /// </summary>
        public StairsBlock CreateStoneBrickStairsBlock()
        {
            return (StairsBlock) new StairsBlock(StoneBrickStairsId, BlockMaterial.Stone)
                .SetHardness(2)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.StoneBrickStairs)
                .SetTextureName("stone_brick")
                .SetItemCategory(ItemCategory.Stairs);
        }

        /// <summary>
        /// The sandstone stairs use their own SandStoneStairs type with hardness 0.8 and resistance
        /// 4, copied from sandstone rather than from the other stairs.
        /// </summary>
        public SandStoneStairs CreateSandstoneStairsBlock()
        {
	        return (SandStoneStairs) new SandStoneStairs(SandstoneStairsId, BlockMaterial.Stone)
		        .SetHardness(0.8f)
		        .SetResistance(4)
		        .SetKeyName(LangResources.Blocks.SandstoneStairs)
		        .SetTextureName("sandstone_side")
                .SetItemCategory(ItemCategory.Stairs);
        }

        /// <summary>
        /// The red sandstone stairs differ from the sandstone stairs only in id, key and texture.
        /// </summary>
        public SandStoneStairs CreateRedSandstoneStairsBlock()
        {
	        return (SandStoneStairs) new SandStoneStairs(RedSandstoneStairsId, BlockMaterial.Stone)
		        .SetHardness(0.8f)
		        .SetResistance(4)
		        .SetKeyName(LangResources.Blocks.RedSandstoneStairs)
		        .SetTextureName("red_sandstone_side")
                .SetItemCategory(ItemCategory.Stairs);
        }

        /// <summary>
        /// The spruce, birch and jungle stairs repeat the oak stairs settings and change only id,
        /// key and texture.
        /// </summary>
        public StairsBlock CreateSpruceWoodStairsBlock()
        {
            return (StairsBlock) new StairsBlock(SpruceWoodStairsId, BlockMaterial.Wood)
                .SetHardness(2)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.SpruceWoodStairs)
                .SetTextureName("wood_spruce")
                .SetItemCategory(ItemCategory.Stairs)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds birch wood stairs on the wooden stairs pattern.
        /// </summary>
        public StairsBlock CreateBirchWoodStairsBlock()
        {
            return (StairsBlock) new StairsBlock(BirchWoodStairsId, BlockMaterial.Wood)
                .SetHardness(2)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.BirchWoodStairs)
                .SetTextureName("wood_birch")
                .SetItemCategory(ItemCategory.Stairs)
                .SetFuelTime(300);
        }

        /// <summary>
        /// Builds jungle wood stairs on the wooden stairs pattern.
        /// </summary>
        public StairsBlock CreateJungleWoodStairsBlock()
        {
            return (StairsBlock) new StairsBlock(JungleWoodStairsId, BlockMaterial.Wood)
                .SetHardness(2)
                .SetResistance(15)
                .SetKeyName(LangResources.Blocks.JungleWoodStairs)
                .SetTextureName("wood_jungle")
                .SetItemCategory(ItemCategory.Stairs)
                .SetFuelTime(300);
        }

        /// <summary>
        /// The spruce, birch and jungle doors take Wood material and the audio controller, with
        /// hardness 5.
        /// </summary>
        public DoorBlock CreateSpruceDoorBlock()
        {
            return (DoorBlock) new DoorBlock(SpruceDoorId, BlockMaterial.Wood, _audioController)
                .SetHardness(5f)
                .SetKeyName(LangResources.Blocks.SpruceDoor)
                .SetDontAddToPalette(true)
                .SetTextureName("door_spruce")
                .SetItemCategory(ItemCategory.Doors);
        }

        /// <summary>
        /// Builds the birch door on the same pattern as the spruce door.
        /// </summary>
        public DoorBlock CreateBirchDoorBlock()
        {
            return (DoorBlock) new DoorBlock(BirchDoorId, BlockMaterial.Wood, _audioController)
                .SetHardness(5f)
                .SetKeyName(LangResources.Blocks.BirchDoor)
                .SetDontAddToPalette(true)
                .SetTextureName("door_birch")
                .SetItemCategory(ItemCategory.Doors);
        }

        /// <summary>
        /// Builds the jungle door on the same pattern as the spruce door.
        /// </summary>
        public DoorBlock CreateJungleDoorBlock()
        {
            return (DoorBlock) new DoorBlock(JungleDoorId, BlockMaterial.Wood, _audioController)
                .SetHardness(5f)
                .SetKeyName(LangResources.Blocks.JungleDoor)
                .SetDontAddToPalette(true)
                .SetTextureName("door_jungle")
                .SetItemCategory(ItemCategory.Doors);
        }

        /// <summary>
        /// Builds iron bars with Iron material and hardness 5. No resistance is set.
        /// </summary>
        public IronBars CreateIronBarsBlock()
        {
            return (IronBars) new IronBars(IronBarsId, BlockMaterial.Iron)
                .SetHardness(5f)
                .SetKeyName(LangResources.Blocks.IronBars)
                .SetItemCategory(ItemCategory.IronBars)
                .SetTextureName("iron_bars");
        }

        /// <summary>
        /// The glass pane shares Glass material, hardness, resistance and the texture "glass" with
        /// the glass block, but has its own category.
        /// </summary>
        public GlassPane CreateGlassPaneBlock()
        {
            return (GlassPane) new GlassPane(GlassPaneId, BlockMaterial.Glass)
                .SetHardness(0.3f)
                .SetResistance(1.5f)
                .SetKeyName(LangResources.Blocks.GlassPane)
                .SetItemCategory(ItemCategory.GlassPane)
                .SetTextureName("glass");
        }

        /// <summary>
        /// The lily pad passes Plants material and is kept out of the palette.
        /// </summary>
        public LilyPadBlock CreateLilyPadBlock()
        {
            return (LilyPadBlock) new LilyPadBlock(LilyPadId, BlockMaterial.Plants)
                .SetHardness(0.1f)
                .SetKeyName(LangResources.Blocks.LilyPad)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Plant)
                .SetTextureName("lily_pad");
        }

        /// <summary>
        /// The cobweb uses Web material, with hardness 4 and resistance 20.
        /// </summary>
        public CobwebBlock CreateCobwebBlock()
        {
            return (CobwebBlock) new CobwebBlock(WebId, BlockMaterial.Web)
                .SetHardness(4f)
                .SetResistance(20)
                .SetKeyName(LangResources.Blocks.Cobweb)
                .SetItemCategory(ItemCategory.Web)
                .SetTextureName("cobweb");
        }

        /// <summary>
        /// The cauldron uses Iron material and the texture "cauldron_item", and is kept out of the
        /// palette.
        /// </summary>
        public CauldronBlock CreateCauldronBlock()
        {
            return (CauldronBlock) new CauldronBlock(CauldronId, BlockMaterial.Iron)
                .SetHardness(2)
                .SetResistance(10)
                .SetDontAddToPalette(true)
                .SetKeyName(LangResources.Blocks.Cauldron)
                .SetTextureName("cauldron_item")
                .SetItemCategory(ItemCategory.Cauldron);
        }
        
        /// <summary>
        /// The grass path is in the Dirt category, like dirt, and is kept out of the palette.
        /// </summary>
        public GrassPathBlock CreateGrassPathBlock()
        {
            return (GrassPathBlock) new GrassPathBlock(GrassPath)
                .SetHardness(.5f)
                .SetResistance(3.25f)
                .SetKeyName(LangResources.Blocks.GrassPath)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Dirt);
        }
        
        /// <summary>
        /// Builds the cobblestone wall with Stone material, hardness 2 and resistance 30.
        /// </summary>
        public CobbleStoneWallBlock CreateCobbleStoneWallBlock()
        {
            return (CobbleStoneWallBlock) new CobbleStoneWallBlock(CobbleStoneWallId, BlockMaterial.Stone)
                .SetHardness(2f)
                .SetResistance(30)
                .SetKeyName(LangResources.Blocks.CobbleStoneWall)
                .SetItemCategory(ItemCategory.CobbleStoneWall);
        }

        /// <summary>
        /// Builds the cake with hardness 0.5, kept out of the palette.
        /// </summary>
        public CakeBlock CreateCakeBlock()
        {
            return (CakeBlock) new CakeBlock(CakeId)
                .SetHardness(.5f)
                .SetKeyName(LangResources.Blocks.Cake)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Cake);
        }

        /// <summary>
        /// Builds fire with hardness 0.1 and the texture "FireBlock", kept out of the palette.
        /// </summary>
        public FireBlock CreateFireBlock()
        {
            return (FireBlock) new FireBlock(FireId)
                .SetHardness(.1f)
                .SetKeyName(LangResources.Blocks.Fire)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Fire)
                .SetTextureName("FireBlock");
        }

        /// <summary>
        /// This is the only method that takes its id from the caller, and it accepts any byte,
        /// including ids that have their own factory above. The result is a plain Block with Unused
        /// material, the Unknown key and category, and no palette entry. For example,
        /// CreateUnknownBlock(0x92) returns a Block with id 0x92, a value no constant here names.
        /// </summary>
        public Block CreateUnknownBlock(byte blockId)
        {
            return new Block(blockId, BlockMaterial.Unused)
                .SetHardness(1f)
                .SetKeyName(LangResources.Blocks.Unknown)
                .SetTextureName("unknown")
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Unknown);
        }

        /// <summary>
        /// The bone block passes Stone material, with hardness 2 and resistance 10.
        /// </summary>
        public BoneBlock CreateBoneBlock()
        {
            return (BoneBlock) new BoneBlock(BoneBlockId, BlockMaterial.Stone)
                .SetHardness(2.0f)
                .SetResistance(10)
                .SetKeyName(LangResources.Blocks.BoneBlock)
                .SetItemCategory(ItemCategory.BoneBlock);
        }

        /// <summary>
        /// Builds stained glass with hardness 0.3 and no resistance. Its texture "stained_glass" is
        /// shared with the stained glass pane.
        /// </summary>
        public StainedGlassBlock CreateStainedGlassBlock()
        {
            return (StainedGlassBlock) new StainedGlassBlock(StainedGlassId)
                .SetHardness(0.3f)
                .SetTextureName("stained_glass")
                .SetItemCategory(ItemCategory.StainedGlassBlock);
        }

        /// <summary>
        /// The stained glass pane has the GlassPane category, the same as the plain glass pane.
        /// </summary>
        public StainedGlassPane CreateStainedGlassPane()
        {
            return (StainedGlassPane) new StainedGlassPane(StainedGlassPaneId)
                .SetHardness(0.3f)
                .SetResistance(1.5f)
                .SetTextureName("stained_glass")
                .SetItemCategory(ItemCategory.GlassPane);
        }

        /// <summary>
        /// The carpet passes Carpet material and uses the texture "wool_0", the same as wool.
        /// </summary>
        public CarpetBlock CreateCarpetBlock()
        {
            return (CarpetBlock) new CarpetBlock(CarpetId, BlockMaterial.Carpet)
                .SetHardness(0.1f)
                .SetResistance(0.5f)
                .SetTextureName("wool_0")
                .SetItemCategory(ItemCategory.CarpetBlock);
        }

        /// <summary>
        /// The head block is constructed with Circuits material, has no texture in its chain, and
        /// is kept out of the palette.
        /// </summary>
        public HeadBlock CreateHeadBlock()
        {
            return (HeadBlock) new HeadBlock(HeadId, BlockMaterial.Circuits)
                .SetHardness(1f)
                .SetResistance(5f)
                .SetKeyName(LangResources.Blocks.Pumpkin)
                .SetDontAddToPalette(true)
                .SetItemCategory(ItemCategory.Head);
        }

        /// <summary>
        /// Builds a plain Dirt-material Block with hardness 0.5, the Rewarded key and no item
        /// category, kept out of the palette.
        /// </summary>
        public Block CreateTvBlock()
        {
            return new Block(TvBlockId, BlockMaterial.Dirt)
                .SetHardness(.5f)
                .SetKeyName(LangResources.Blocks.Rewarded)
                .SetTextureName("rewarded")
                .SetDontAddToPalette(true);
        }

        /// <summary>
        /// Built the same way as the Tv block, differing only in id, key and texture.
        /// </summary>
        public Block CreateLuckyBlock()
        {
            return new Block(LuckyBlockId, BlockMaterial.Dirt)
                .SetHardness(.5f)
                .SetKeyName(LangResources.Blocks.Lucky)
                .SetTextureName("lucky")
                .SetDontAddToPalette(true);
        }
    }
}
