/*
 * Creates one block instance per block kind, each through its own parameterless method.
 * CreateUnknownBlock is the exception: it takes the raw block id. Return types range from the base
 * Block to specific subclasses, so callers receive the declared subclass without casting. Several
 * kinds share one declared type, so the return type alone does not always tell the kinds apart.
 */
using Planet.Model.Map.Block.Data;

namespace Planet.Model.Map.Block
{
	public interface IBlockFactory
	{
		StoneBlock CreateStoneBlock();

		DirtWithGrassBlock CreateDirtWithGrassBlock();

		DirtBlock CreateDirtBlock();

		Block CreateCobbleBlock();

		WoodenPlanksBlock CreateWoodenPlanksBlock();

		Block CreateBedrockBlock();

		/// <summary>
		/// Flowing water, still water, flowing lava and still lava all return FlowingBlock.
		/// </summary>
		FlowingBlock CreateWaterBlock();

		FlowingBlock CreateStillWaterBlock();

		FlowingBlock CreateLavaBlock();

		FlowingBlock CreateStillLavaBlock();

		SandBlock CreateSandBlock();

		GravelBlock CreateGravelBlock();

		/// <summary>
		/// The ore creators return OreBlock. Redstone ore is the exception and has its own
		/// RedstoneOreBlock type.
		/// </summary>
		OreBlock CreateGoldOreBlock();

		OreBlock CreateIronOreBlock();

		OreBlock CreateCoalOreBlock();

		LogBlock CreateLogBlock();

		LeavesBlock CreateLeavesBlock();

		SpongeBlock CreateSpongeBlock();

		GlassBlock CreateGlassBlock();

		OreBlock CreateLapisLazuliOreBlock();

		/// <summary>
		/// Lapis lazuli storage returns the base Block, while gold, iron, diamond and emerald
		/// storage return OreStorageBlock.
		/// </summary>
		Block CreateLapisLazuliBlock();

		ContainerBlockDispenser CreateDispenserBlock();

		/// <summary>
		/// Plain sandstone and red sandstone both return SandStoneBlock.
		/// </summary>
		SandStoneBlock CreateSandStoneBlock();

		SandStoneBlock CreateRedSandStoneBlock();

		NoteBlock CreateNoteBlock();

		GrassBlock CreateGrassBlock();

		DoublePlantBlock CreateDoublePlantBlock();

		FlowerBlock CreateDeadBushBlock();

		WoolBlock CreateWoolBlock();

		FlowerBlock CreateDandelionBlock();

		FlowerBlock CreatePoppyBlock();

		MushroomBlock CreateBrownMushroomBlock();

		MushroomBlock CreateRedMushroomBlock();

		OreStorageBlock CreateGoldBlock();

		OreStorageBlock CreateIronBlock();

		/// <summary>
		/// Slabs come in single and double creators with separate types for stone, wood and red
		/// sandstone.
		/// </summary>
		DoubleStoneSlabBlock CreateDoubleSlabBlock();

		StoneSlabBlock CreateSlabBlock();

		DoubleWoodSlabBlock CreateDoubleWoodSlabBlock();

		WoodSlabBlock CreateWoodSlabBlock();

		RedSandstoneSlabBlock CreateRedSandstoneSlabBlock();

		DoubleRedSandstoneSlabBlock CreateDoubleRedSandstoneSlabBlock();

		Block CreateBrickBlock();

		TNTBlock CreateTNTBlock();

		BookshelfBlock CreateBookshelfBlock();

		Block CreateMossStoneBlock();

		ObsidianBlock CreateObsidianBlock();

		TorchBlock CreateTorchBlock();

		ChestBlock CreateChestBlock();

		/// <summary>
		/// The private chest has its own type, separate from ChestBlock.
		/// </summary>
		PrivateChestBlock CreatePrivateChestBlock();

		OreBlock CreateDiamondOreBlock();

		OreStorageBlock CreateDiamondBlock();

		WorkbenchBlock CreateWorkbenchBlock();

		CropsBlock CreateCropsBlock();

		FarmlandBlock CreateFarmlandBlock();

		/// <summary>
		/// The idle furnace and the active furnace share the FurnaceBlock type.
		/// </summary>
		FurnaceBlock CreateFurnaceBlock();

		FurnaceBlock CreateActiveFurnaceBlock();

		/// <summary>
		/// Wood, iron, spruce, birch and jungle doors all return DoorBlock.
		/// </summary>
		DoorBlock CreateWoodDoorBlock();

		LadderBlock CreateLadderBlock();

		DoorBlock CreateIronDoorBlock();

		RedstoneOreBlock CreateRedstoneOreBlock();

		SnowPlateBlock CreateSnowPlateBlock();

		IceBlock CreateIceBlock();

		SnowBlock CreateSnowBlock();

		CactusBlock CreateCactusBlock();

		SlimeBlock CreateSlimeBlock();

		ClayBlock CreateClayBlock();

		SugarCaneBlock CreateSugarCaneBlock();

		JukeBoxBlock CreateJukeBoxBlock();

		/// <summary>
		/// Pumpkin and jack-o'-lantern both return PumpkinBlock.
		/// </summary>
		PumpkinBlock CreatePumpkinBlock();

		NetherrackBlock CreateNetherrackBlock();

		SoulSandBlock CreateSoulSandBlock();

		GlowStoneBlock CreateGlowStoneBlock();

		Block CreatePortalBlock();

		PumpkinBlock CreateJackOLanternBlock();

		MonsterEggBlock CreateMonsterEggBlock();

		StoneBrickBlock CreateStoneBrickBlock();

		HugeMushroomBlock CreateHugeRedMushroomBlock();

		HugeMushroomBlock CreateHugeBrownMushroomBlock();

		MelonBlock CreateMelonBlock();

		StemBlock CreatePumpkinStemBlock();

		StemBlock CreateMeloneStemBlock();

		VinesBlock CreateVinesBlock();

		MyceliumBlock CreateMyceliumBlock();

		Block CreateNetherBrickBlock();

		OreBlock CreateEmeraldOreBlock();

		CarrotBlock CreateCarrotBlock();

		PotatoBlock CreatePotatoBlock();

		/// <summary>
		/// The four fence creators share FenceBlock.
		/// </summary>
		FenceBlock CreateFenceBlock();

		FenceBlock CreateSpruceFenceBlock();

		FenceBlock CreateBirchFenceBlock();

		FenceBlock CreateJungleFenceBlock();

		/// <summary>
		/// Stair creators return StairsBlock, except the two sandstone stairs, which return
		/// SandStoneStairs.
		/// </summary>
		StairsBlock CreateWoodStairsBlock();

		StairsBlock CreateStoneStairsBlock();

		StairsBlock CreateBrickStairsBlock();

		StairsBlock CreateNetherBrickStairsBlock();

		StairsBlock CreateStoneBrickStairsBlock();

		SandStoneStairs CreateSandstoneStairsBlock();

		SandStoneStairs CreateRedSandstoneStairsBlock();

		StairsBlock CreateSpruceWoodStairsBlock();

		StairsBlock CreateBirchWoodStairsBlock();

		StairsBlock CreateJungleWoodStairsBlock();

		OreStorageBlock CreateEmeraldBlock();

		TrapDoorBlock CreateTrapDoorBlock();

		TrapDoorBlock CreateIronTrapDoorBlock();

		/// <summary>
		/// The four fence gate creators share FenceGateBlock.
		/// </summary>
		FenceGateBlock CreateFenceGateBlock();

		FenceGateBlock CreateSpruceFenceGateBlock();

		FenceGateBlock CreateBirchFenceGateBlock();

		FenceGateBlock CreateJungleFenceGateBlock();

		BrewingStandBlock CreateBrewingStandBlock();

		DoorBlock CreateSpruceDoorBlock();

		DoorBlock CreateBirchDoorBlock();

		DoorBlock CreateJungleDoorBlock();

		IronBars CreateIronBarsBlock();

		GlassPane CreateGlassPaneBlock();

		CobwebBlock CreateCobwebBlock();

		SaplingBlock CreateSaplingBlock();

		BedBlock CreateBedBlock();

		LilyPadBlock CreateLilyPadBlock();

		CobbleStoneWallBlock CreateCobbleStoneWallBlock();

		HayBaleBlock CreateHayBaleBlock();

		CauldronBlock CreateCauldronBlock();

		HardenedClayBlock CreateHardenedClayBlock();

		StainedClayBlock CreateStainedClayBlock();

		GrassPathBlock CreateGrassPathBlock();

		BeetrootBlock CreateBeetrootBlock();

		CakeBlock CreateCakeBlock();

		FireBlock CreateFireBlock();

		/// <summary>
		/// This is the only creator with a parameter: the raw byte block id. Its return type is the
		/// base Block.
		/// </summary>
		Block CreateUnknownBlock(byte blockId);

		StainedGlassBlock CreateStainedGlassBlock();

		StainedGlassPane CreateStainedGlassPane();

		BoneBlock CreateBoneBlock();

		CarpetBlock CreateCarpetBlock();

		HeadBlock CreateHeadBlock();

		/// <summary>
		/// The TV and lucky blocks return only the base Block type.
		/// </summary>
		Block CreateTvBlock();

		Block CreateLuckyBlock();
	}
}
