/*
 * Supplies the program's user-facing text and a set of fixed identifier strings through static
 * members of LangResources and its nested classes. Most nested classes expose read-only
 * properties. Each getter calls LanguageWrapper.Get with a literal key and a sheet name, so every
 * read does a fresh lookup and nothing is cached in this code. Blocks, Items and Potions instead
 * hold plain string fields that are initialized once with their type and never go through
 * LanguageWrapper. The top-level members forward language selection and run-time lookups to
 * Language and LanguageWrapper. One switch maps reward store item types onto Store properties.
 */
using Planet.Tools;

namespace Planet.Enums
{
    /// <summary>
    /// Holds only static members and nested classes, grouped mostly by the sheet name their lookups
    /// use, so callers write paths such as LangResources.Friendship.Mute. It is a plain class
    /// rather than a static one, so it can be instantiated, but an instance carries no state and
    /// exposes nothing the type does not already offer.
    /// </summary>
    public class LangResources
    {
        /// <summary>
        /// Calls Language.CurrentLanguage() on every read instead of keeping a copy, so the value
        /// always reflects what Language reports at the moment of the read and cannot lag behind a
        /// call to SwitchLanguage made through this class.
        /// </summary>
        public static LanguageCode CurrentLanguage
        {
            get { return Language.CurrentLanguage(); }
        }

        /// <summary>
        /// Passes key and sheet name through unchanged and returns whatever LanguageWrapper.Get
        /// returns. The nested properties call LanguageWrapper.Get directly with literal pairs, so
        /// Get("Mute", "Friendship") ends in the same call as Friendship.Mute; this method is the
        /// route to use when the key or sheet is only known at run time.
        /// </summary>
        public static string Get(string key, string sheetTitles)
        {
            return LanguageWrapper.Get(key, sheetTitles);
        }

        /// <summary>
        /// Forwards the language string to Language.SwitchLanguage without checking or converting
        /// it. Every localized property here looks its text up again when read, so reads made after
        /// this call start a new lookup, while strings a caller stored earlier stay as they were.
        /// </summary>
        public static void SwitchLanguage(string language)
        {
            Language.SwitchLanguage(language);
        }

        /// <summary>
        /// Try-style counterpart of Get: the bool comes straight from LanguageWrapper.TryGet, and
        /// value holds whatever that call assigns to its out parameter. sheetTitle defaults to null
        /// and is forwarded as null when omitted, so LanguageWrapper alone decides what a lookup
        /// without a sheet means.
        /// </summary>
        public static bool TryGet(string key, out string value, string sheetTitle = null)
        {
            return LanguageWrapper.TryGet(key, out value, sheetTitle);
        }

        /// <summary>
        /// Turns a reward store item type into its localized label by reading one of the Store
        /// properties. The lookup happens when this method runs, so the label follows the current
        /// language in the same way as reading the Store property directly.
        /// </summary>
        public static string GetResourceByRewardStoreItemType(Planet.Enums.Store.RewardStoreItemType type)
        {
            // Each of the eight cases returns the Store property of the same name. Only
            // TwitterFollow reads a key spelled differently from its name, FollowTwitter, inside
            // that property. Example: RewardStoreItemType.FacebookLike returns Store.FacebookLike,
            // which calls LanguageWrapper.Get("FacebookLike", "Store").
            switch (type)
            {
                // The enum is written with its full namespace because, inside LangResources, the
                // bare name Store binds to the nested Store class declared further down, and
                // Store.RewardStoreItemType would then be looked for as a member of that class.
                case Planet.Enums.Store.RewardStoreItemType.RewardedVideo:
                    return Store.RewardedVideo;
                case Planet.Enums.Store.RewardStoreItemType.TwitterPost:
                    return Store.TwitterPost;
                case Planet.Enums.Store.RewardStoreItemType.TwitterFollow:
                    return Store.TwitterFollow;
                case Planet.Enums.Store.RewardStoreItemType.FacebookPost:
                    return Store.FacebookPost;
                case Planet.Enums.Store.RewardStoreItemType.FacebookLike:
                    return Store.FacebookLike;
                case Planet.Enums.Store.RewardStoreItemType.YoutubeSubscribe:
                    return Store.YoutubeSubscribe;
                case Planet.Enums.Store.RewardStoreItemType.CommunitySiteVisit:
                    return Store.CommunitySiteVisit;
                case Planet.Enums.Store.RewardStoreItemType.GooglePlusFollow:
                    return Store.GooglePlusFollow;
                // Any value no case above matches reaches this branch, such as an integer cast to
                // RewardStoreItemType or an enum member that has no case here. Supporting a new
                // reward type therefore needs both a Store property and a case in this switch, or
                // callers get an exception instead of text.
                default:
                    // The exception names the parameter "type" and carries the offending value as
                    // ActualValue, so the failing input can be read from the exception; no custom
                    // message is supplied.
                    throw new System.ArgumentOutOfRangeException("type", type, null);
            }
        }

        /// <summary>
        /// Texts looked up in the ActionErrors sheet, and every key here is spelled exactly like
        /// its property. Adding one means a new property with a matching key string plus an entry
        /// under that key in the ActionErrors sheet. Like Blocks, Errors, Items and Messages, it is
        /// a plain class, unlike the static-class majority of its siblings, but it still has only
        /// static members.
        /// </summary>
        public class ActionErrors
        {
            /// <summary>
            /// Distinct from MainMenu.WrongPasswordMessage and ParentalControl.WrongPassword, which
            /// read other keys from other sheets; which property a caller picks only decides which
            /// entry is looked up.
            /// </summary>
            public static string BadCredentials
            {
                get { return LanguageWrapper.Get("BadCredentials", "ActionErrors"); }
            }

            /// <summary>
            /// BannedUser, PermanentlyBannedUser and DeviceBanned are three separate keys in this
            /// sheet, and the Errors class has further ban texts (ErrorLoginDeviceBannedFormat,
            /// ErrorLoginIpBannedFormat) in the Errors sheet, so ban wording lives in two sheets.
            /// </summary>
            public static string BannedUser
            {
                get { return LanguageWrapper.Get("BannedUser", "ActionErrors"); }
            }

            public static string BasementNotSpecified
            {
                get { return LanguageWrapper.Get("BasementNotSpecified", "ActionErrors"); }
            }

            public static string BlockReplacement
            {
                get { return LanguageWrapper.Get("BlockReplacement", "ActionErrors"); }
            }

            public static string ChunkTitleTooLong
            {
                get { return LanguageWrapper.Get("ChunkTitleTooLong", "ActionErrors"); }
            }

            public static string DeviceBanned
            {
                get { return LanguageWrapper.Get("DeviceBanned", "ActionErrors"); }
            }

            public static string DoubleLogin
            {
                get { return LanguageWrapper.Get("DoubleLogin", "ActionErrors"); }
            }

            public static string ForbiddenRentZone
            {
                get { return LanguageWrapper.Get("ForbiddenRentZone", "ActionErrors"); }
            }

            public static string IllegalBasement
            {
                get { return LanguageWrapper.Get("IllegalBasement", "ActionErrors"); }
            }

            public static string IllegalBlockPosition
            {
                get { return LanguageWrapper.Get("IllegalBlockPosition", "ActionErrors"); }
            }

            public static string ImmutableBlock
            {
                get { return LanguageWrapper.Get("ImmutableBlock", "ActionErrors"); }
            }

            /// <summary>
            /// Same key name as Store.InsufficientFunds but looked up in the ActionErrors sheet, so
            /// the two entries are independent and can be worded differently; the class chosen, not
            /// the property name, decides which one is read.
            /// </summary>
            public static string InsufficientFunds
            {
                get { return LanguageWrapper.Get("InsufficientFunds", "ActionErrors"); }
            }

            /// <summary>
            /// InternalServer and InternalServerOnMoveInventoryAction are separate keys; changing
            /// the wording of one does not affect the other.
            /// </summary>
            public static string InternalServer
            {
                get { return LanguageWrapper.Get("InternalServer", "ActionErrors"); }
            }

            public static string InvalidBlockData
            {
                get { return LanguageWrapper.Get("InvalidBlockData", "ActionErrors"); }
            }

            public static string InvalidBlockIndex
            {
                get { return LanguageWrapper.Get("InvalidBlockIndex", "ActionErrors"); }
            }

            public static string InvalidBlockType
            {
                get { return LanguageWrapper.Get("InvalidBlockType", "ActionErrors"); }
            }

            public static string InvalidDeviceId
            {
                get { return LanguageWrapper.Get("InvalidDeviceId", "ActionErrors"); }
            }

            public static string InvalidPlayerPosition
            {
                get { return LanguageWrapper.Get("InvalidPlayerPosition", "ActionErrors"); }
            }

            public static string InvalidRequest
            {
                get { return LanguageWrapper.Get("InvalidRequest", "ActionErrors"); }
            }

            public static string InvalidTeleportPosition
            {
                get { return LanguageWrapper.Get("InvalidTeleportPosition", "ActionErrors"); }
            }

            /// <summary>
            /// InvalidUsername, InvalidUsernameLength and UsernameExists are three independent
            /// entries; the Errors sheet has its own login-name texts such as ErrorLoginTooLong and
            /// ErrorLoginNicknameAlreadyInUse.
            /// </summary>
            public static string InvalidUsername
            {
                get { return LanguageWrapper.Get("InvalidUsername", "ActionErrors"); }
            }

            /// <summary>
            /// ParentalControl.PasswordsMismatch asks for the same key in the ParentalControl
            /// sheet; the two are separate entries and may be worded differently.
            /// </summary>
            public static string PasswordsMismatch
            {
                get { return LanguageWrapper.Get("PasswordsMismatch", "ActionErrors"); }
            }

            public static string InvalidUsernameLength
            {
                get { return LanguageWrapper.Get("InvalidUsernameLength", "ActionErrors"); }
            }

            public static string NonsubscribedChunk
            {
                get { return LanguageWrapper.Get("NonsubscribedChunk", "ActionErrors"); }
            }

            public static string PermanentlyBannedUser
            {
                get { return LanguageWrapper.Get("PermanentlyBannedUser", "ActionErrors"); }
            }

            public static string PrivateChunkRestriction
            {
                get { return LanguageWrapper.Get("PrivateChunkRestriction", "ActionErrors"); }
            }

            /// <summary>
            /// PutBlockDistanceExceeded, PutBlockFailed and PrivateChunkPutBlockRestriction are
            /// separate keys, so each placement failure can have its own wording.
            /// </summary>
            public static string PutBlockDistanceExceeded
            {
                get { return LanguageWrapper.Get("PutBlockDistanceExceeded", "ActionErrors"); }
            }

            public static string PutBlockFailed
            {
                get { return LanguageWrapper.Get("PutBlockFailed", "ActionErrors"); }
            }

            public static string RestoreSessionFailed
            {
                get { return LanguageWrapper.Get("RestoreSessionFailed", "ActionErrors"); }
            }

            /// <summary>
            /// SpawnZoneRentRestriction and SpawnZoneRestriction are different keys in this sheet,
            /// and ChunkRent.SpawnZoneBuild reads yet another one from the ChunkRent sheet.
            /// </summary>
            public static string SpawnZoneRentRestriction
            {
                get { return LanguageWrapper.Get("SpawnZoneRentRestriction", "ActionErrors"); }
            }

            public static string SpawnZoneRestriction
            {
                get { return LanguageWrapper.Get("SpawnZoneRestriction", "ActionErrors"); }
            }

            public static string FailedToOpenBlock
            {
                get { return LanguageWrapper.Get("FailedToOpenBlock", "ActionErrors"); }
            }

            public static string SubscribedChunksLimitReached
            {
                get { return LanguageWrapper.Get("SubscribedChunksLimitReached", "ActionErrors"); }
            }

            public static string TooManyTeleportRequests
            {
                get { return LanguageWrapper.Get("TooManyTeleportRequests", "ActionErrors"); }
            }

            public static string UserNotLoggedIn
            {
                get { return LanguageWrapper.Get("UserNotLoggedIn", "ActionErrors"); }
            }

            public static string PrivateChunkPutBlockRestriction
            {
                get { return LanguageWrapper.Get("PrivateChunkPutBlockRestriction", "ActionErrors"); }
            }

            public static string UserRemoved
            {
                get { return LanguageWrapper.Get("UserRemoved", "ActionErrors"); }
            }

            public static string UsernameExists
            {
                get { return LanguageWrapper.Get("UsernameExists", "ActionErrors"); }
            }

            public static string CantLeaveMapInBattle
            {
                get { return LanguageWrapper.Get("CantLeaveMapInBattle", "ActionErrors"); }
            }

            public static string NonRentableRentRestriction
            {
                get { return LanguageWrapper.Get("NonRentableRentRestriction", "ActionErrors"); }
            }

            /// <summary>
            /// Store.NotEnoughInventorySpace reads the same key from the Store sheet; the two are
            /// independent entries.
            /// </summary>
            public static string NotEnoughInventorySpace
            {
                get { return LanguageWrapper.Get("NotEnoughInventorySpace", "ActionErrors"); }
            }

            public static string InventoryConstraintViolation
            {
                get { return LanguageWrapper.Get("InventoryConstraintViolation", "ActionErrors"); }
            }

            public static string InternalServerOnMoveInventoryAction
            {
                get { return LanguageWrapper.Get("InternalServerOnMoveInventoryAction", "ActionErrors"); }
            }

            public static string UseBlockFailed
            {
                get { return LanguageWrapper.Get("UseBlockFailed", "ActionErrors"); }
            }

            public static string OutOfArrows {
                get { return LanguageWrapper.Get("OutOfArrows", "ActionErrors"); }
            }
            
            public static string EmailNotConfirmed {
                get { return LanguageWrapper.Get("EmailNotConfirmed", "ActionErrors"); }
            }

            /// <summary>
            /// Although the name reports success, this key and SuccessfulChangePasswordMessage are
            /// requested from the ActionErrors sheet, so translators must place them there and not
            /// in Options, which holds the other password-change labels.
            /// </summary>
            public static string SuccessfulChangePasswordLabel {
                get { return LanguageWrapper.Get("SuccessfulChangePasswordLabel", "ActionErrors"); }
            }

            public static string SuccessfulChangePasswordMessage {
                get { return LanguageWrapper.Get("SuccessfulChangePasswordMessage", "ActionErrors"); }
            }

            public static string EmailAlreadyRegister {
                get { return LanguageWrapper.Get("EmailAlreadyRegister", "ActionErrors"); }
            }

            /// <summary>
            /// RoomLimitExceeded and InvalidRoomName are read from this sheet, while the other room
            /// labels in the OwnedRooms class come from the OwnedRooms sheet.
            /// </summary>
            public static string RoomLimitExceeded {
                get { return LanguageWrapper.Get("RoomLimitExceeded", "ActionErrors"); }
            }

            public static string InvalidRoomName {
                get { return LanguageWrapper.Get("InvalidRoomName", "ActionErrors"); }
            }
        }

        /// <summary>
        /// Fixed identifier strings, not translations: each field is initialized once with the type
        /// and never passes through LanguageWrapper, so SwitchLanguage leaves them unchanged.
        /// Values mix upper snake case (COBBLESTONE_WALL), run-together upper case (LAPISBLOCK) and
        /// PascalCase (BigBricks), and two contain a space. C# string equality is ordinal and
        /// case-sensitive, so "Bed" does not equal "BED" and each value must be copied exactly.
        /// Several values coincide with fields in Items.
        /// </summary>
        public class Blocks
        {
            /// <summary>
            /// Leaf values carry the tree name (ACACIA_LEAVES, BIRCH_LEAVES, DARK_OAK_LEAVES,
            /// JUNGLE_LEAVES, SPRUCE_LEAVES), except OakLeaves, whose value is the bare LEAVES.
            /// </summary>
            public static string AcaciaLeaves = "ACACIA_LEAVES";

            public static string Allium = "Allium";

            public static string Asphalt = "Asphalt";

            public static string AzureBluet = "AzureBluet";

            /// <summary>
            /// Same string as Items.Bed, so code that only holds the string cannot tell which of
            /// the two classes it came from.
            /// </summary>
            public static string Bed = "BED";

            public static string BedRock = "BEDROCK";

            public static string BigBricks = "BigBricks";

            public static string BigStoneBricks = "BigStoneBricks";

            public static string BirchLeaves = "BIRCH_LEAVES";

            public static string BlackBricks = "BlackBricks";

            public static string BlackRock = "BLACK_ROCK";

            public static string BlueOrchid = "BlueOrchid";

            public static string BookShelf = "BOOKSHELF";

            // Yellow-red bricks
            public static string BrickBlock = "BRICKS";

            public static string BronzePlate = "BronzePlate";

            public static string BrownMushroom = "BROWN_MUSHROOM";

            public static string Cactus = "CACTUS";

            /// <summary>
            /// Identical to Items.Carrot. The same holds for SpruceDoor, BirchDoor, JungleDoor,
            /// Clay, Coal, Potato, SugarCane, LilyPad, IronDoor, Cauldron, Cake and BrewingStand,
            /// whose values appear unchanged in both classes.
            /// </summary>
            public static string Carrot = "CARROT";

            public static string SpruceDoor = "SPRUCE_DOOR";

            public static string BirchDoor = "BIRCH_DOOR";

            public static string BoneBlock = "BONE_BLOCK";

            public static string JungleDoor = "JUNGLE_DOOR";

            /// <summary>
            /// Identifier only. A looked-up label with the same name is Survival.Chest, which reads
            /// key Chest from the Survival sheet; PrivateChest and Furnace have the same split
            /// between an identifier here and a Survival property.
            /// </summary>
            public static string Chest = "CHEST";

            public static string PrivateChest = "PRIVATE_CHEST";

            public static string ChiseledSandstone = "CHISELED_SANDSTONE";

            public static string RedChiseledSandstone = "RED_CHISELED_SANDSTONE";

            public static string ChiseledStoneBrick = "CHISELED_STONE_BRICK";

            /// <summary>
            /// One of six values ending in _MONSTER_EGG. For the mossy one the prefix is
            /// MOSSY_STONE_BRICK, while MossyStoneBrick holds STONEBRICKMOSSY, so an egg value
            /// cannot always be built by adding a suffix to its block value.
            /// </summary>
            public static string ChiseledStoneBrickMonsterEgg = "CHISELED_STONE_BRICK_MONSTER_EGG";

            public static string Clay = "CLAY";

            public static string Coal = "COAL";

            public static string CobbleStone = "COBBLESTONE";

            // brick/rough/gravel
            public static string CobbleStoneWall = "COBBLESTONE_WALL";

            public static string MossyCobbleStoneWall = "MOSSY_COBBLESTONE_WALL";

            public static string CobblestoneMonsterEgg = "COBBLESTONE_MONSTER_EGG";

            public static string Cobweb = "COBWEB";

            public static string CrackedStoneBrick = "CRACKED_STONE_BRICK";

            public static string CrackedStoneBrickMonsterEgg = "CRACKED_STONE_BRICK_MONSTER_EGG";

            public static string Crops = "CROPS";

            public static string DalleRed = "DALLE_RED";

            public static string Dandelion = "Dandelion";

            public static string DarkBricks = "DarkBricks";

            public static string DarkOakLeaves = "DARK_OAK_LEAVES";

            public static string DeadBush = "DeadBush";

            public static string DecoratedStone = "DecoratedStone";

            /// <summary>
            /// Diamond, gold and iron blocks use the BLOCK_OF_ form (BLOCK_OF_DIAMOND,
            /// BLOCK_OF_GOLD, BLOCK_OF_IRON), while LapisBlock holds LAPISBLOCK and MelonBlock
            /// holds MELON, so no single rule derives a block value from its material.
            /// </summary>
            public static string DiamondBlock = "BLOCK_OF_DIAMOND";

            public static string DiamondOre = "DIAMOND_ORE";

            public static string Dirt = "DIRT";

            /// <summary>
            /// Ground with green roots
            /// </summary>
            public static string CoarseDirt = "COARSE_DIRT";

            public static string Podzol = "PODZOL";

            public static string DirtRoad = "DirtRoad";

            public static string DirtWithGrassBlock = "DIRT_WITH_GRASS";

            public static string Dispenser = "DISPENSER";

            public static string DoubleSlab = "DOUBLE_SLAB";

            public static string Emerald = "EMERALD";

            public static string EmeraldBlock = "EMERALD";

            public static string ExtrudedBricks = "ExtrudedBricks";

            public static string Farmland = "FARMLAND";

            public static string Fern = "Fern";

            /// <summary>
            /// The active furnace is a distinct string, FURNACE_ACTIVE, and not a variant of
            /// FURNACE; a comparison against FURNACE does not match it.
            /// </summary>
            public static string Furnace = "FURNACE";

            public static string FurnaceActive = "FURNACE_ACTIVE";

            public static string Glass = "GLASS";

            public static string GlassPane = "GLASS_PANE";

            public static string GlowStone = "GLOW_STONE";

            public static string Gold = "GOLD";

            public static string GoldBlock = "BLOCK_OF_GOLD";

            public static string Shrub = "Shrub";

            public static string Gravel = "GRAVEL";

            public static string Ice = "ICE";

            // Different bricks
            public static string InlaidBrick = "INLAID_BRICK";

            public static string InlaidMarble = "INLAID_MARBLE";

            public static string Iron = "IRON";

            public static string IronBars = "IRON_BARS";

            public static string IronBlock = "BLOCK_OF_IRON";

            /// <summary>
            /// Only IronDoor and WoodenDoor have _OPEN counterparts in this class; SPRUCE_DOOR,
            /// BIRCH_DOOR and JUNGLE_DOOR have none.
            /// </summary>
            public static string IronDoor = "IRON_DOOR";

            public static string IronDoorOpen = "IRON_DOOR_OPEN";

            public static string JukeBox = "JUKEBOX";

            public static string JungleLeaves = "JUNGLE_LEAVES";

            public static string Ladder = "LADDER";

            public static string LanternPumpkin = "LANTERN_PUMPKIN";

            public static string LapisBlock = "LAPISBLOCK";

            public static string LapisOre = "LAPISORE";

            public static string Lava = "LAVA";

            public static string LightGrayBricks = "LightGrayBricks";

            public static string LilyPad = "LILY_PAD";

            public static string MalachiteBlock = "MalachiteBlock";

            // 1st gray stones
            public static string Marble = "MARBLE";

            /// <summary>
            /// Holds MELON, the same string as Items.Melon; the slice is the separate MELON_SLICE
            /// in Items.
            /// </summary>
            public static string MelonBlock = "MELON";

            public static string MelonStem = "MELON_STEM";

            public static string MetalContainer = "MetalContainer";

            public static string MossStone = "MOSSSTONE";

            // similar to MOSSSTONE
            public static string MossStone2 = "MOSSSTONE2";

            public static string MossyBrick = "MOSSY_BRICK";

            /// <summary>
            /// Same value as StoneBrickMossy further down, so the two fields compare equal;
            /// MossyBrick is the different MOSSY_BRICK.
            /// </summary>
            public static string MossyStoneBrick = "STONEBRICKMOSSY";

            public static string MossyStoneBrickMonsterEgg = "MOSSY_STONE_BRICK_MONSTER_EGG";

            public static string MyceliumBlock = "MYCELIUM_BLOCK";

            public static string NetherBrick = "NETHER_BRICK";

            public static string NetherRack = "NETHERRACK";

            public static string NoteBlock = "NOTEBLOCK";

            public static string OakLeaves = "LEAVES";

            public static string Obsidian = "OBSIDIAN";

            public static string Obsidian2 = "OBSIDIAN2";

            public static string Onyx = "Onyx";

            public static string OrangeTulip = "OrangeTulip";

            public static string OxeyeDaisy = "OxeyeDaisy";

            public static string PavingStone = "PAVING_STONE";

            public static string PinkTulip = "PinkTulip";

            /// <summary>
            /// Poppy is upper case, the tulips, Allium, AzureBluet, BlueOrchid, Dandelion and
            /// OxeyeDaisy are PascalCase, and Rose holds FLOWER_ROSE, so these values follow no
            /// single casing or prefix.
            /// </summary>
            public static string Poppy = "POPPY";

            public static string Portal = "PORTAL";

            public static string Potato = "POTATO";

            public static string BeetrootCrops = "BEETROOT_CROPS";

            // orange pumpkins 
            public static string Pumpkin = "PUMPKIN";

            public static string PumpkinStem = "PUMPKIN_STEM";

            public static string RedMushroom = "RED_MUSHROOM";

            public static string RedStoneOre = "REDSTONE_ORE";

            public static string RedTulip = "RedTulip";

            public static string ReliefStone = "ReliefStone";

            public static string Rose = "FLOWER_ROSE";

            // regular sand
            public static string Sand = "SAND";

            public static string SandStone = "SANDSTONE";

            public static string RedSand = "RED_SAND";

            public static string RedSandStone = "RED_SANDSTONE";

            public static string Slab = "SLAB";

            public static string SmoothSandStone = "SMOOTH_SANDSTONE";

            public static string RedSmoothSandStone = "RED_SMOOTH_SANDSTONE";

            public static string Snow = "SNOW";

            public static string SnowBlock = "SNOW_BLOCK";

            public static string SoulSand = "SOULDSAND";

            public static string Sponge = "SPONGE";

            public static string SpruceLeaves = "SPRUCE_LEAVES";

            public static string SteelPlate = "SteelPlate";

            /// <summary>
            /// StillLava and StillWater are separate values from Lava and Water; a comparison
            /// against LAVA does not match STILL_LAVA.
            /// </summary>
            public static string StillLava = "STILL_LAVA";

            public static string StillWater = "STILL_WATER";

            /// <summary>
            /// The plain stone value is STONE. Granite, Diorite, Andesite and their Polished forms
            /// just below switch to PascalCase values equal to their field names.
            /// </summary>
            public static string StoneBlock = "STONE";

            public static string Granite = "Granite";

            public static string PolishedGranite = "PolishedGranite";

            public static string Diorite = "Diorite";

            public static string PolishedDiorite = "PolishedDiorite";

            public static string Andesite = "Andesite";

            public static string PolishedAndesite = "PolishedAndesite";

            public static string StoneBrick = "STONE_BRICK";

            public static string StoneBrickMonsterEgg = "STONE_BRICK_MONSTER_EGG";

            public static string StoneBrickMossy = "STONEBRICKMOSSY";

            public static string StoneMonsterEgg = "STONE_MONSTER_EGG";

            public static string StonePlate = "StonePlate";

            public static string StoneTile = "StoneTile";

            public static string StoneWork = "STONEWORK";

            public static string SugarCane = "SUGAR_CANE";

            #region Stained glass

            /// <summary>
            /// Sixteen colours in the order white, orange, magenta, light blue, yellow, lime, pink,
            /// gray, light gray, cyan, purple, blue, brown, green, red, black. The pane and carpet
            /// regions repeat this order and the GRAY spelling, while wool and stained clay spell
            /// GREY and list their colours alphabetically.
            /// </summary>
            public static string StainedGlassWhite = "STAINED_GLASS_WHITE";

            public static string StainedGlassOrange = "STAINED_GLASS_ORANGE";

            public static string StainedGlassMagenta = "STAINED_GLASS_MAGENTA";

            public static string StainedGlassLightBlue = "STAINED_GLASS_LIGHT_BLUE";

            public static string StainedGlassYellow = "STAINED_GLASS_YELLOW";

            public static string StainedGlassLime = "STAINED_GLASS_LIME";

            public static string StainedGlassPink = "STAINED_GLASS_PINK";

            public static string StainedGlassGray = "STAINED_GLASS_GRAY";

            public static string StainedGlassLightGray = "STAINED_GLASS_LIGHT_GRAY";

            public static string StainedGlassCyan = "STAINED_GLASS_CYAN";

            public static string StainedGlassPurple = "STAINED_GLASS_PURPLE";

            public static string StainedGlassBlue = "STAINED_GLASS_BLUE";

            public static string StainedGlassBrown = "STAINED_GLASS_BROWN";

            public static string StainedGlassGreen = "STAINED_GLASS_GREEN";

            public static string StainedGlassRed = "STAINED_GLASS_RED";

            public static string StainedGlassBlack = "STAINED_GLASS_BLACK";
            #endregion

            #region Stained pane glass

            /// <summary>
            /// Field names put Pane before Glass, but the values put PANE after GLASS:
            /// StainedPaneGlassRed holds STAINED_GLASS_PANE_RED. Search for these by value, not by
            /// a string pieced together from the field name.
            /// </summary>
            public static string StainedPaneGlassWhite = "STAINED_GLASS_PANE_WHITE";

            public static string StainedPaneGlassOrange = "STAINED_GLASS_PANE_ORANGE";

            public static string StainedPaneGlassMagenta = "STAINED_GLASS_PANE_MAGENTA";

            public static string StainedPaneGlassLightBlue = "STAINED_GLASS_PANE_LIGHT_BLUE";

            public static string StainedPaneGlassYellow = "STAINED_GLASS_PANE_YELLOW";

            public static string StainedPaneGlassLime = "STAINED_GLASS_PANE_LIME";

            public static string StainedPaneGlassPink = "STAINED_GLASS_PANE_PINK";

            public static string StainedPaneGlassGray = "STAINED_GLASS_PANE_GRAY";

            public static string StainedPaneGlassLightGray = "STAINED_GLASS_PANE_LIGHT_GRAY";

            public static string StainedPaneGlassCyan = "STAINED_GLASS_PANE_CYAN";

            public static string StainedPaneGlassPurple = "STAINED_GLASS_PANE_PURPLE";

            public static string StainedPaneGlassBlue = "STAINED_GLASS_PANE_BLUE";

            public static string StainedPaneGlassBrown = "STAINED_GLASS_PANE_BROWN";

            public static string StainedPaneGlassGreen = "STAINED_GLASS_PANE_GREEN";

            public static string StainedPaneGlassRed = "STAINED_GLASS_PANE_RED";

            public static string StainedPaneGlassBlack = "STAINED_GLASS_PANE_BLACK";

            #endregion Stained pane glass

            #region Carpets

            /// <summary>
            /// Each carpet value is CARPET_ plus the colour, with the glass region's order and
            /// spelling; CarpetLightGray, for example, holds CARPET_LIGHT_GRAY.
            /// </summary>
            public static string CarpetWhite = "CARPET_WHITE";

            public static string CarpetOrange = "CARPET_ORANGE";

            public static string CarpetMagenta = "CARPET_MAGENTA";

            public static string CarpetLightBlue = "CARPET_LIGHT_BLUE";

            public static string CarpetYellow = "CARPET_YELLOW";

            public static string CarpetLime = "CARPET_LIME";

            public static string CarpetPink = "CARPET_PINK";

            public static string CarpetGray = "CARPET_GRAY";

            public static string CarpetLightGray = "CARPET_LIGHT_GRAY";

            public static string CarpetCyan = "CARPET_CYAN";

            public static string CarpetPurple = "CARPET_PURPLE";

            public static string CarpetBlue = "CARPET_BLUE";

            public static string CarpetBrown = "CARPET_BROWN";

            public static string CarpetGreen = "CARPET_GREEN";

            public static string CarpetRed = "CARPET_RED";

            public static string CarpetBlack = "CARPET_BLACK";
            #endregion Carpets

            public static string Tabling = "Tabling";

            public static string TallGrass = "TallGrass";

            public static string Tile = "TILE";

            public static string TNTBlock = "TNT";

            public static string Torch = "TORCH";

            public static string Cake = "CAKE";

            /// <summary>
            /// The plain fence is the bare FENCE, while the other woods add a prefix (SPRUCE_FENCE,
            /// BIRCH_FENCE, JUNGLE_FENCE); the gates below follow the same shape with FENCE_GATE.
            /// </summary>
            public static string Fence = "FENCE";

            public static string Fire = "FIRE";

            public static string Cauldron = "CAULDRON";

            public static string SpruceFence = "SPRUCE_FENCE";

            public static string BirchFence = "BIRCH_FENCE";

            public static string JungleFence = "JUNGLE_FENCE";

            public static string Vines = "VINES";

            public static string Wallpaper = "WALLPAPER";

            /// <summary>
            /// WATER is also the value of Potions.Water, so the string alone does not say whether a
            /// block or a potion is meant.
            /// </summary>
            public static string Water = "WATER";

            public static string WhiteTulip = "WhiteTulip";

            /// <summary>
            /// Logs use WOOD_ plus the tree name and planks use WOODEN_ plus the tree name plus
            /// _PLANKS. Oak planks break the pattern with WOODEN_PLANKS, which WoodenPlanks also
            /// holds, so WoodOakPlanks and WoodenPlanks compare equal.
            /// </summary>
            public static string WoodAcacia = "WOOD_ACACIA";

            public static string WoodAcaciaPlanks = "WOODEN_ACACIA_PLANKS";

            public static string WoodBirch = "WOOD_BIRCH";

            public static string WoodBirchPlanks = "WOODEN_BIRCH_PLANKS";

            public static string WoodDarkOak = "WOOD_DARK_OAK";

            public static string WoodDarkOakPlanks = "WOODEN_DARK_OAK_PLANKS";

            public static string WoodJungle = "WOOD_JUNGLE";

            public static string WoodJunglePlanks = "WOODEN_JUNGLE_PLANKS";

            public static string WoodOak = "WOOD_OAK";

            public static string WoodOakPlanks = "WOODEN_PLANKS";

            public static string WoodSpruce = "WOOD_SPRUCE";

            public static string WoodSprucePlanks = "WOODEN_SPRUCE_PLANKS";

            public static string WoodenDoor = "WOODEN_DOOR";

            public static string WoodenDoorOpen = "WOODEN_DOOR_OPEN";

            public static string WoodenPlanks = "WOODEN_PLANKS";

            /// <summary>
            /// The bare WOOL has no colour suffix. The fifteen fields after it each add one, listed
            /// alphabetically and spelled GREY; there is no WOOL_WHITE field in this class.
            /// </summary>
            public static string Wool = "WOOL";
            
            public static string WoolBlack = "WOOL_BLACK";
            
            public static string WoolBlue = "WOOL_BLUE";
            
            public static string WoolBrown = "WOOL_BROWN";
            
            public static string WoolCyan = "WOOL_CYAN";
            
            public static string WoolGreen = "WOOL_GREEN";
            
            public static string WoolGrey = "WOOL_GREY";
            
            public static string WoolLightBlue = "WOOL_LIGHT_BLUE";
            
            public static string WoolLightGrey = "WOOL_LIGHT_GREY";
            
            public static string WoolLime = "WOOL_LIME";
            
            public static string WoolMagenta = "WOOL_MAGENTA";
            
            public static string WoolOrange = "WOOL_ORANGE";
            
            public static string WoolPink = "WOOL_PINK";
            
            public static string WoolPurple = "WOOL_PURPLE";
            
            public static string WoolRed = "WOOL_RED";
            
            public static string WoolYellow = "WOOL_YELLOW";

            public static string WorkBench = "WORKBENCH";

            public static string TrapDoor = "TRAP_DOOR";

            public static string IronTrapDoor = "IRON_TRAP_DOOR";

            public static string FenceGate = "FENCE_GATE";

            public static string SpruceFenceGate = "SPRUCE_FENCE_GATE";

            public static string BirchFenceGate = "BIRCH_FENCE_GATE";

            public static string JungleFenceGate = "JUNGLE_FENCE_GATE";

            /// <summary>
            /// Plain wood stairs are WOOD_STAIRS and the other woods add their name
            /// (SPRUCE_WOOD_STAIRS and so on). StoneStairs holds COBBLE_STONE_STAIRS, splitting
            /// COBBLE and STONE into separate words, unlike the COBBLESTONE value.
            /// </summary>
            public static string WoodStairs = "WOOD_STAIRS";

            public static string StoneStairs = "COBBLE_STONE_STAIRS";

            public static string BrickStairs = "BRICK_STAIRS";

            public static string NetherBrickStairs = "NETHER_BRICK_STAIRS";

            public static string StoneBrickStairs = "STONE_BRICK_STAIRS";

            public static string SandstoneStairs = "SANDSTONE_STAIRS";

            public static string RedSandstoneStairs = "RED_SANDSTONE_STAIRS";

            public static string SpruceWoodStairs = "SPRUCE_WOOD_STAIRS";

            public static string BirchWoodStairs = "BIRCH_WOOD_STAIRS";

            public static string JungleWoodStairs = "JUNGLE_WOOD_STAIRS";

            public static string HayBale = "HAY_BALE";

            public static string HardenedClay = "HARDENED_CLAY";

            #region stained clay

            /// <summary>
            /// White stained clay is the bare STAINED_CLAY with no colour suffix, unlike the other
            /// stained clay values. Only this and the black value sit inside the region; the
            /// remaining fourteen colours follow the saplings region.
            /// </summary>
            public static string StainedClayWhite = "STAINED_CLAY";

            public static string StainedClayBlack = "STAINED_CLAY_BLACK";

            #endregion stained clay

            #region saplings

            /// <summary>
            /// Four saplings are run-together PascalCase values equal to their field names; the
            /// acacia and dark oak ones below contain a space.
            /// </summary>
            public static string SaplingOak = "SaplingOak";

            public static string SaplingSpruce = "SaplingSpruce";

            public static string SaplingBirch = "SaplingBirch";

            public static string SaplingJungle = "SaplingJungle";

            /// <summary>
            /// The space is part of the value: "AcaciaSapling" without it is not equal to this
            /// field under ordinal comparison. DarkOakSapling is built the same way.
            /// </summary>
            public static string AcaciaSapling = "Acacia Sapling";

            public static string DarkOakSapling = "DarkOak Sapling";

            #endregion saplings

            /// <summary>
            /// Continues the stained clay colours begun before the saplings; like wool, these spell
            /// GREY and LIGHT_GREY, not the GRAY used by glass and carpets.
            /// </summary>
            public static string StainedClayBlue = "STAINED_CLAY_BLUE";

            public static string StainedClayBrown = "STAINED_CLAY_BROWN";

            public static string StainedClayCyan = "STAINED_CLAY_CYAN";

            public static string StainedClayGreen = "STAINED_CLAY_GREEN";

            public static string StainedClayGrey = "STAINED_CLAY_GREY";

            public static string StainedClayLightBlue = "STAINED_CLAY_LIGHT_BLUE";

            public static string StainedClayLightGrey = "STAINED_CLAY_LIGHT_GREY";

            public static string StainedClayLime = "STAINED_CLAY_LIME";

            public static string StainedClayMagenta = "STAINED_CLAY_MAGENTA";

            public static string StainedClayOrange = "STAINED_CLAY_ORANGE";

            public static string StainedClayPink = "STAINED_CLAY_PINK";

            public static string StainedClayPurple = "STAINED_CLAY_PURPLE";

            public static string StainedClayRed = "STAINED_CLAY_RED";

            public static string StainedClayYellow = "STAINED_CLAY_YELLOW";

            public static string SlimeBlock = "SLIME_BLOCK";

            public static string BrewingStand = "BREWING_STAND";

            public static string GrassPath = "GRASS_PATH";

			/// <summary>
			/// From here to the end of the class each value equals its field name in PascalCase,
			/// unlike the upper case BROWN_MUSHROOM and RED_MUSHROOM above.
			/// </summary>
			public static string HugeBrownMushroom = "HugeBrownMushroom";

			public static string HugeRedMushroom = "HugeRedMushroom";

			/// <summary>
			/// Slabs come in plain, Upper and Double forms for quartz, stone, sandstone, stone
			/// wooden, cobblestone, bricks, stone brick, nether brick, red sandstone and six woods.
			/// SmoothDouble exists only for stone, sandstone and red sandstone, and TileDouble only
			/// for quartz. All are separate from the upper case SLAB and DOUBLE_SLAB higher up.
			/// </summary>
			public static string QuartzSlab = "QuartzSlab";

			public static string UpperStoneSlab = "UpperStoneSlab";

			public static string UpperSandstoneSlab = "UpperSandstoneSlab";

			public static string UpperStoneWoodenSlab = "UpperStoneWoodenSlab";

			public static string UpperCobblestoneSlab = "UpperCobblestoneSlab";

			public static string UpperBricksSlab = "UpperBricksSlab";

			public static string UpperStoneBrickSlab = "UpperStoneBrickSlab";

			public static string UpperNetherBrickSlab = "UpperNetherBrickSlab";

			public static string UpperQuartzSlab = "UpperQuartzSlab";

			public static string DoubleOakWoodSlab = "DoubleOakWoodSlab";

			public static string DoubleSpruceWoodSlab = "DoubleSpruceWoodSlab";

			public static string DoubleBirchWoodSlab = "DoubleBirchWoodSlab";

			public static string DoubleJungleWoodSlab = "DoubleJungleWoodSlab";

			public static string DoubleAcaciaWoodSlab = "DoubleAcaciaWoodSlab";

			public static string DoubleDarkOakWoodSlab = "DoubleDarkOakWoodSlab";

			public static string OakWoodSlab = "OakWoodSlab";

			public static string SpruceWoodSlab = "SpruceWoodSlab";

			public static string BirchWoodSlab = "BirchWoodSlab";

			public static string JungleWoodSlab = "JungleWoodSlab";

			public static string AcaciaWoodSlab = "AcaciaWoodSlab";

			public static string DarkOakWoodSlab = "DarkOakWoodSlab";

			public static string UpperOakWoodSlab = "UpperOakWoodSlab";

			public static string UpperSpruceWoodSlab = "UpperSpruceWoodSlab";

			public static string UpperBirchWoodSlab = "UpperBirchWoodSlab";

			public static string UpperJungleWoodSlab = "UpperJungleWoodSlab";

			public static string UpperAcaciaWoodSlab = "UpperAcaciaWoodSlab";

			public static string UpperDarkOakWoodSlab = "UpperDarkOakWoodSlab";

			public static string RedSandstoneSlab = "RedSandstoneSlab";

			public static string UpperRedSandstoneSlab = "UpperRedSandstoneSlab";

			public static string DoubleRedSandstoneSlab = "DoubleRedSandstoneSlab";

			public static string SmoothDoubleRedSandstoneSlab = "SmoothDoubleRedSandstoneSlab";

			public static string StoneSlab = "StoneSlab";

			public static string SandstoneSlab = "SandstoneSlab";

			public static string StoneWoodenSlab = "StoneWoodenSlab";

			public static string CobblestoneSlab = "CobblestoneSlab";

			public static string BricksSlab = "BricksSlab";

			public static string StoneBrickSlab = "StoneBrickSlab";

			public static string NetherBrickSlab = "NetherBrickSlab";

			public static string DoubleStoneSlab = "DoubleStoneSlab";

			public static string DoubleSandstoneSlab = "DoubleSandstoneSlab";

			public static string DoubleStoneWoodenSlab = "DoubleStoneWoodenSlab";

			public static string DoubleCobblestoneSlab = "DoubleCobblestoneSlab";

			public static string DoubleBricksSlab = "DoubleBricksSlab";

			public static string DoubleStoneBrickSlab = "DoubleStoneBrickSlab";

			public static string DoubleNetherBrickSlab = "DoubleNetherBrickSlab";

			public static string DoubleQuartzSlab = "DoubleQuartzSlab";

			public static string SmoothDoubleStoneSlab = "SmoothDoubleStoneSlab";

			public static string SmoothDoubleSandstoneSlab = "SmoothDoubleSandstoneSlab";

            public static string TileDoubleQuartzSlab = "TileDoubleQuartzSlab";

            public static string WetSponge = "WetSponge";

            public static string Sunflower = "Sunflower";

            public static string Lilac = "Lilac";

            public static string DoubleTallgrass = "DoubleTallgrass";

            public static string LargeFern = "LargeFern";

            public static string RoseBush = "RoseBush";

            public static string Peony = "Peony";

            /// <summary>
            /// Holds "Unknown" in this exact case, as does Items.Unknown, while Potions.Unknown
            /// holds UNKNOWN, so a case-sensitive comparison between them fails.
            /// </summary>
            public static string Unknown = "Unknown";

            public static string Lucky = "Lucky";

            public static string Rewarded = "Rewarded";
        }

        /// <summary>
        /// Labels looked up in the Friendship sheet, with each key spelled like its property and a
        /// new lookup on every read. Some keys also exist in other sheets, such as EnterMessage in
        /// Messages and FriendsFilter in OwnedRooms, where they are separate entries.
        /// </summary>
        public static class Friendship
        {
            public static string WindowName
            {
                get { return LanguageWrapper.Get("WindowName", "Friendship"); }
            }

            public static string UserInfoWindowName
            {
                get { return LanguageWrapper.Get("UserInfoWindowName", "Friendship"); }
            }

            public static string UserName
            {
                get { return LanguageWrapper.Get("UserName", "Friendship"); }
            }

            public static string UserInfo
            {
                get { return LanguageWrapper.Get("UserInfo", "Friendship"); }
            }

            /// <summary>
            /// RequestSent, RequestAlreadySent and RequestInfo are three separate keys, so changing
            /// the wording of one does not carry over to the others.
            /// </summary>
            public static string RequestSent
            {
                get { return LanguageWrapper.Get("RequestSent", "Friendship"); }
            }

            public static string Approved
            {
                get { return LanguageWrapper.Get("Approved", "Friendship"); }
            }

            public static string Pending
            {
                get { return LanguageWrapper.Get("Pending", "Friendship"); }
            }

            public static string None
            {
                get { return LanguageWrapper.Get("None", "Friendship"); }
            }

            public static string AddToFriends
            {
                get { return LanguageWrapper.Get("AddToFriends", "Friendship"); }
            }

            public static string PrivateChat
            {
                get { return LanguageWrapper.Get("PrivateChat", "Friendship"); }
            }

            public static string Approve
            {
                get { return LanguageWrapper.Get("Approve", "Friendship"); }
            }

            public static string Reject
            {
                get { return LanguageWrapper.Get("Reject", "Friendship"); }
            }

            /// <summary>
            /// One of three filter labels (OnlineFilter, FriendsFilter, PendingFilter).
            /// FriendsFilter also exists as OwnedRooms.FriendsFilter, which asks for the same key
            /// in the OwnedRooms sheet.
            /// </summary>
            public static string OnlineFilter
            {
                get { return LanguageWrapper.Get("OnlineFilter", "Friendship"); }
            }

            public static string FriendsFilter
            {
                get { return LanguageWrapper.Get("FriendsFilter", "Friendship"); }
            }

            public static string PendingFilter
            {
                get { return LanguageWrapper.Get("PendingFilter", "Friendship"); }
            }

            public static string SelectFriend
            {
                get { return LanguageWrapper.Get("SelectFriend", "Friendship"); }
            }

            public static string EmptyMessage
            {
                get { return LanguageWrapper.Get("EmptyMessage", "Friendship"); }
            }

            public static string CancelFriendshipConfirmation
            {
                get { return LanguageWrapper.Get("CancelFriendshipConfirmation", "Friendship"); }
            }

            public static string UserAcceptedFriendship
            {
                get { return LanguageWrapper.Get("UserAcceptedFriendship", "Friendship"); }
            }

            public static string UserDeniedFriendship
            {
                get { return LanguageWrapper.Get("UserDeniedFriendship", "Friendship"); }
            }

            public static string FriendshipCancelled
            {
                get { return LanguageWrapper.Get("FriendshipCancelled", "Friendship"); }
            }

            public static string FriendshipRequested
            {
                get { return LanguageWrapper.Get("FriendshipRequested", "Friendship"); }
            }

            public static string Friends
            {
                get { return LanguageWrapper.Get("Friends", "Friendship"); }
            }

            public static string CantChatWithStranger
            {
                get { return LanguageWrapper.Get("CantChatWithStranger", "Friendship"); }
            }

            public static string FriendHaveToBeOnline
            {
                get { return LanguageWrapper.Get("FriendHaveToBeOnline", "Friendship"); }
            }

            public static string PendingUsersNotification
            {
                get { return LanguageWrapper.Get("PendingUsersNotification", "Friendship"); }
            }

            public static string ChatIsEmpty
            {
                get { return LanguageWrapper.Get("ChatIsEmpty", "Friendship"); }
            }

            public static string SelectFriendForConversation
            {
                get { return LanguageWrapper.Get("SelectFriendForConversation", "Friendship"); }
            }

            /// <summary>
            /// Same key as Messages.EnterMessage, but looked up in the Friendship sheet, so the two
            /// may read differently in a given language.
            /// </summary>
            public static string EnterMessage
            {
                get { return LanguageWrapper.Get("EnterMessage", "Friendship"); }
            }

            public static string UsersNotFound
            {
                get { return LanguageWrapper.Get("UsersNotFound", "Friendship"); }
            }

            /// <summary>
            /// The teleport wording is spread over several keys: TeleportToFriend,
            /// TeleportOnlyOnlineUsers, TeleportInBattle and UnableToTeleport here, and
            /// CantTeleportToFriendWhileYouDead in the Messages sheet.
            /// </summary>
            public static string TeleportToFriend
            {
                get { return LanguageWrapper.Get("TeleportToFriend", "Friendship"); }
            }

            public static string TeleportOnlyOnlineUsers
            {
                get { return LanguageWrapper.Get("TeleportOnlyOnlineUsers", "Friendship"); }
            }

            public static string RequestAlreadySent
            {
                get { return LanguageWrapper.Get("RequestAlreadySent", "Friendship"); }
            }

            public static string SomethingWentWrong
            {
                get { return LanguageWrapper.Get("SomethingWentWrong", "Friendship"); }
            }

            public static string ApproveInfo
            {
                get { return LanguageWrapper.Get("ApproveInfo", "Friendship"); }
            }

            public static string DenyInfo
            {
                get { return LanguageWrapper.Get("DenyInfo", "Friendship"); }
            }

            public static string RequestInfo
            {
                get { return LanguageWrapper.Get("RequestInfo", "Friendship"); }
            }

            public static string TeleportInBattle
            {
                get { return LanguageWrapper.Get("TeleportInBattle", "Friendship"); }
            }

            public static string EnterNickname
            {
                get { return LanguageWrapper.Get("EnterNickname", "Friendship"); }
            }

            public static string DisallowFriendlyAttack
            {
                get { return LanguageWrapper.Get("DisallowFriendlyAttack", "Friendship"); }
            }

            public static string FriendIsOnline
            {
                get { return LanguageWrapper.Get("FriendIsOnline", "Friendship"); }
            }

            public static string ChatDisabled
            {
                get { return LanguageWrapper.Get("ChatDisabled", "Friendship"); }
            }

            /// <summary>
            /// This key is requested from the Friendship sheet, not from the ParentalControl sheet,
            /// so parental control wording is found in both sheets.
            /// </summary>
            public static string SelectFriendParentalControl {
                get { return LanguageWrapper.Get("SelectFriendParentalControl", "Friendship"); }
            }
            
            public static string DeletePrivateChatHistory {
                get { return LanguageWrapper.Get("DeletePrivateChatHistory", "Friendship"); }
            }

            public static string UnreadMessages {
                get { return LanguageWrapper.Get("UnreadMessages", "Friendship"); }
            }

            public static string GlobalSearch {
                get { return LanguageWrapper.Get("GlobalSearch", "Friendship"); }
            }

            /// <summary>
            /// Mute and Unmute are separate keys rather than one toggled text.
            /// </summary>
            public static string Mute {
                get { return LanguageWrapper.Get("Mute", "Friendship"); }
            }

            public static string Unmute {
                get { return LanguageWrapper.Get("Unmute", "Friendship"); }
            }
            public static string UnableToTeleport {
                get { return LanguageWrapper.Get("UnableToTeleport", "Friendship"); }
            }
            public static string UserIsntOnMap {
                get { return LanguageWrapper.Get("UserIsntOnMap", "Friendship"); }
            }
            public static string UserOnAnotherServer {
                get { return LanguageWrapper.Get("UserOnAnotherServer", "Friendship"); }
            }
        }

        /// <summary>
        /// Generic labels from the Common sheet. This is the only nested class whose getters pass a
        /// named constant, SheetTitle, instead of repeating the sheet name as a literal.
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// Being const, its value is compiled into each use, so changing it here moves every
            /// getter in Common to another sheet at once. ChunkRent.Delete spells "Common" as a
            /// literal and would not follow such a change.
            /// </summary>
            private const string SheetTitle = "Common";

            /// <summary>
            /// Free is its own key; Store.FreeCoins reads a different key from the Store sheet.
            /// </summary>
            public static string Free
            {
                get { return LanguageWrapper.Get("Free", SheetTitle); }
            }

            public static string BackToGame
            {
                get { return LanguageWrapper.Get("BackToGame", SheetTitle); }
            }

            public static string ShowChat
            {
                get { return LanguageWrapper.Get("ShowChat", SheetTitle); }
            }

            public static string HideChat
            {
                get { return LanguageWrapper.Get("HideChat", SheetTitle); }
            }

            public static string ClearChat
            {
                get { return LanguageWrapper.Get("ClearChat", SheetTitle); }
            }

            public static string Connecting
            {
                get { return LanguageWrapper.Get("Connecting", SheetTitle); }
            }

            public static string Die
            {
                get { return LanguageWrapper.Get("Die", SheetTitle); }
            }

            public static string Tips
            {
                get { return LanguageWrapper.Get("Tips", SheetTitle); }
            }

            /// <summary>
            /// Windows.Later reads the same key from the Windows sheet; the two entries are
            /// independent.
            /// </summary>
            public static string Later
            {
                get { return LanguageWrapper.Get("Later", SheetTitle); }
            }

            /// <summary>
            /// Map is a plain label; Windows.ViewMap and MainMenu.MapSelect are other keys in other
            /// sheets.
            /// </summary>
            public static string Map
            {
                get { return LanguageWrapper.Get("Map", SheetTitle); }
            }

            public static string No
            {
                get { return LanguageWrapper.Get("No", SheetTitle); }
            }

            /// <summary>
            /// Inside Common the simple name Options refers to this property, so code written in
            /// Common has to reach the nested Options class as LangResources.Options.
            /// </summary>
            public static string Options
            {
                get { return LanguageWrapper.Get("Options", SheetTitle); }
            }

            public static string Play
            {
                get { return LanguageWrapper.Get("Play", SheetTitle); }
            }

            /// <summary>
            /// Players and PlayersList are keys in this sheet, while Messages.PlayersListTitle is a
            /// third, separate entry in the Messages sheet.
            /// </summary>
            public static string Players
            {
                get { return LanguageWrapper.Get("Players", SheetTitle); }
            }

            public static string PlayersList
            {
                get { return LanguageWrapper.Get("PlayersList", SheetTitle); }
            }

            public static string QuitToTitle
            {
                get { return LanguageWrapper.Get("QuitToTitle", SheetTitle); }
            }

            public static string Reconnect
            {
                get { return LanguageWrapper.Get("Reconnect", SheetTitle); }
            }

            public static string Refresh
            {
                get { return LanguageWrapper.Get("Refresh", SheetTitle); }
            }

            /// <summary>
            /// Respawn and Respawning are separate keys here, and Messages.Respawn and
            /// Messages.SingleplayerRespawn read further entries from the Messages sheet.
            /// </summary>
            public static string Respawn
            {
                get { return LanguageWrapper.Get("Respawn", SheetTitle); }
            }

            public static string Respawning
            {
                get { return LanguageWrapper.Get("Respawning", SheetTitle); }
            }

            public static string ReviewGame
            {
                get { return LanguageWrapper.Get("ReviewGame", SheetTitle); }
            }

            public static string ReviewNow
            {
                get { return LanguageWrapper.Get("ReviewNow", SheetTitle); }
            }

            /// <summary>
            /// Skin is a single label; Skins.Default, Messages.SelectSkin and Store.BuySkinPack
            /// each look up their own keys in their own sheets.
            /// </summary>
            public static string Skin
            {
                get { return LanguageWrapper.Get("Skin", SheetTitle); }
            }

            public static string Start
            {
                get { return LanguageWrapper.Get("Start", SheetTitle); }
            }

            /// <summary>
            /// Teleport, Teleportation and TeleportToFreeChunk are three separate entries in this
            /// sheet.
            /// </summary>
            public static string Teleport
            {
                get { return LanguageWrapper.Get("Teleport", SheetTitle); }
            }

            public static string Teleportation
            {
                get { return LanguageWrapper.Get("Teleportation", SheetTitle); }
            }

            public static string Yes
            {
                get { return LanguageWrapper.Get("Yes", SheetTitle); }
            }

            public static string You
            {
                get { return LanguageWrapper.Get("You", SheetTitle); }
            }

            /// <summary>
            /// OnlineHelp.Name and OwnedRooms.Name ask for the same key in other sheets, while
            /// Store.Name and ParentalControl.Name use the keys Store and ParentalControl; five
            /// properties named Name resolve to five different entries.
            /// </summary>
            public static string Name
            {
                get { return LanguageWrapper.Get("Name", SheetTitle); }
            }

            /// <summary>
            /// Days is a general label; the rent durations use ChunkRent keys such as RentTime1Day
            /// and RentTimeManyDays.
            /// </summary>
            public static string Days
            {
                get { return LanguageWrapper.Get("Days", SheetTitle); }
            }

            public static string Price
            {
                get { return LanguageWrapper.Get("Price", SheetTitle); }
            }

            /// <summary>
            /// Messages.Coins and Store.Coins read the same key from their own sheets, so there are
            /// three independent Coins entries.
            /// </summary>
            public static string Coins
            {
                get { return LanguageWrapper.Get("Coins", SheetTitle); }
            }

            public static string Loading
            {
                get { return LanguageWrapper.Get("Loading", SheetTitle); }
            }

            public static string Done
            {
                get { return LanguageWrapper.Get("Done", SheetTitle); }
            }

            /// <summary>
            /// ChunkRent.YouHave reads the same key from the ChunkRent sheet; the two do not share
            /// an entry.
            /// </summary>
            public static string YouHave
            {
                get { return LanguageWrapper.Get("YouHave", SheetTitle); }
            }

            public static string ToMarket
            {
                get { return LanguageWrapper.Get("ToMarket", SheetTitle); }
            }

            public static string Sorry
            {
                get { return LanguageWrapper.Get("Sorry", SheetTitle); }
            }

            public static string FilterChat
            {
                get { return LanguageWrapper.Get("FilterChat", SheetTitle); }
            }

            public static string FilterChatWindow
            {
                get { return LanguageWrapper.Get("FilterChatWindow", SheetTitle); }
            }

            /// <summary>
            /// CreativeMode, SurvivalMode and the two Singleplayer modes are four separate keys;
            /// the longer mode descriptions are Messages.SingleplayerCreativeModeDescription and
            /// Messages.SingleplayerSurvivalModeDescription.
            /// </summary>
            public static string CreativeMode
            {
                get { return LanguageWrapper.Get("CreativeMode", SheetTitle); }
            }

            public static string SurvivalMode
            {
                get { return LanguageWrapper.Get("SurvivalMode", SheetTitle); }
            }

            public static string SingleplayerSurvivalMode
            {
                get { return LanguageWrapper.Get("SingleplayerSurvivalMode", SheetTitle); }
            }

            public static string SingleplayerCreativeMode
            {
                get { return LanguageWrapper.Get("SingleplayerCreativeMode", SheetTitle); }
            }

            /// <summary>
            /// ChunkRent.Delete reads this same key from this same sheet, so both properties return
            /// the same entry.
            /// </summary>
            public static string Delete {
                get { return LanguageWrapper.Get("Delete", SheetTitle); }
            }

            public static string Saving {
                get { return LanguageWrapper.Get("Saving", SheetTitle); }
            }

            public static string Offline
            {
                get { return LanguageWrapper.Get("Offline", SheetTitle); }
            }

            public static string StartSurvival {
                get { return LanguageWrapper.Get("StartSurvival", SheetTitle); }
            }

            public static string TeleportToFreeChunk {
                get { return LanguageWrapper.Get("TeleportToFreeChunk", SheetTitle); }
            }

            public static string NeedHelp {
                get { return LanguageWrapper.Get("NeedHelp", SheetTitle); }
            }

            /// <summary>
            /// ShortHour, ShortMinute and ShortSecond are separate keys; ChunkRent.Seconds is
            /// another seconds label in a different sheet.
            /// </summary>
            public static string ShortHour {
                get { return LanguageWrapper.Get("ShortHour", SheetTitle); }
            }

            public static string ShortMinute {
                get { return LanguageWrapper.Get("ShortMinute", SheetTitle); }
            }

            public static string ShortSecond {
                get { return LanguageWrapper.Get("ShortSecond", SheetTitle); }
            }

            public static string EmptyHere {
                get { return LanguageWrapper.Get("EmptyHere", SheetTitle); }
            }
        }

        /// <summary>
        /// Chunk rental labels from the ChunkRent sheet. Keys match their property names with three
        /// exceptions: Occupied reads OccupiedChunk, SuccessfullChunkRent reads
        /// SuccessfulChunkRent, and Delete reads from the Common sheet.
        /// </summary>
        public static class ChunkRent
        {
            public static string Expiring
            {
                get { return LanguageWrapper.Get("Expiring", "ChunkRent"); }
            }

            /// <summary>
            /// Spelled AutohideMyChunks with a lower case h, while Options.AutoHideMyChunks asks
            /// for AutoHideMyChunks in the Options sheet; they are separate entries.
            /// </summary>
            public static string AutohideMyChunks
            {
                get { return LanguageWrapper.Get("AutohideMyChunks", "ChunkRent"); }
            }

            public static string ShowMyChunks
            {
                get { return LanguageWrapper.Get("ShowMyChunks", "ChunkRent"); }
            }

            public static string HideMyChunks
            {
                get { return LanguageWrapper.Get("HideMyChunks", "ChunkRent"); }
            }

            /// <summary>
            /// Distinct from Common.ShortSecond, which is looked up in the Common sheet.
            /// </summary>
            public static string Seconds
            {
                get { return LanguageWrapper.Get("Seconds", "ChunkRent"); }
            }

            public static string Unlimited
            {
                get { return LanguageWrapper.Get("Unlimited", "ChunkRent"); }
            }

            public static string Expired
            {
                get { return LanguageWrapper.Get("Expired", "ChunkRent"); }
            }

            public static string ChatExpired
            {
                get { return LanguageWrapper.Get("ChatExpired", "ChunkRent"); }
            }

            public static string ChatExpiring
            {
                get { return LanguageWrapper.Get("ChatExpiring", "ChunkRent"); }
            }

            /// <summary>
            /// NotEnoughCoins and NotEnoughCoinsIOS are two keys; this class only supplies both
            /// texts, and the caller picks between them.
            /// </summary>
            public static string NotEnoughCoins
            {
                get { return LanguageWrapper.Get("NotEnoughCoins", "ChunkRent"); }
            }

            public static string NotEnoughCoinsIOS
            {
                get { return LanguageWrapper.Get("NotEnoughCoinsIOS", "ChunkRent"); }
            }

            public static string HighlightChunks
            {
                get { return LanguageWrapper.Get("HighlightChunks", "ChunkRent"); }
            }

            public static string ExpiredChunksDialog
            {
                get { return LanguageWrapper.Get("ExpiredChunksDialog", "ChunkRent"); }
            }

            public static string ChunksWillExpireSoonDialog
            {
                get { return LanguageWrapper.Get("ChunksWillExpireSoonDialog", "ChunkRent"); }
            }

            public static string ShowDirection
            {
                get { return LanguageWrapper.Get("ShowDirection", "ChunkRent"); }
            }

            /// <summary>
            /// RentTimeExpired, RentTime1Day, RentTimeManyDays and RentTimeLessThanHour are four
            /// separate keys; which one fits a given remaining time is decided by the caller, not
            /// here.
            /// </summary>
            public static string RentTimeExpired
            {
                get { return LanguageWrapper.Get("RentTimeExpired", "ChunkRent"); }
            }

            public static string RentTime1Day
            {
                get { return LanguageWrapper.Get("RentTime1Day", "ChunkRent"); }
            }

            public static string RentTimeManyDays
            {
                get { return LanguageWrapper.Get("RentTimeManyDays", "ChunkRent"); }
            }

            public static string RentTimeLessThanHour
            {
                get { return LanguageWrapper.Get("RentTimeLessThanHour", "ChunkRent"); }
            }

            public static string AmountOfDaysTitle
            {
                get { return LanguageWrapper.Get("AmountOfDaysTitle", "ChunkRent"); }
            }

            public static string RentFor
            {
                get { return LanguageWrapper.Get("RentFor", "ChunkRent"); }
            }

            public static string TeleportToChunk
            {
                get { return LanguageWrapper.Get("TeleportToChunk", "ChunkRent"); }
            }

            public static string ChunkList
            {
                get { return LanguageWrapper.Get("ChunkList", "ChunkRent"); }
            }

            public static string RentedChunksCount
            {
                get { return LanguageWrapper.Get("RentedChunksCount", "ChunkRent"); }
            }

            public static string TeleportToRentedChunkInfo
            {
                get { return LanguageWrapper.Get("TeleportToRentedChunkInfo", "ChunkRent"); }
            }

            public static string Rent
            {
                get { return LanguageWrapper.Get("Rent", "ChunkRent"); }
            }

            public static string RentAll
            {
                get { return LanguageWrapper.Get("RentAll", "ChunkRent"); }
            }

            /// <summary>
            /// The property is named Occupied but the key is OccupiedChunk, so a search of the
            /// sheet for the property name does not find its entry.
            /// </summary>
            public static string Occupied
            {
                get { return LanguageWrapper.Get("OccupiedChunk", "ChunkRent"); }
            }

            public static string Selected
            {
                get { return LanguageWrapper.Get("Selected", "ChunkRent"); }
            }

            public static string SpawnChunk
            {
                get { return LanguageWrapper.Get("SpawnChunk", "ChunkRent"); }
            }

            public static string YourChunk
            {
                get { return LanguageWrapper.Get("YourChunk", "ChunkRent"); }
            }

            public static string Available
            {
                get { return LanguageWrapper.Get("Available", "ChunkRent"); }
            }

            public static string ChunksCount
            {
                get { return LanguageWrapper.Get("ChunksCount", "ChunkRent"); }
            }

            public static string ChunksPrice
            {
                get { return LanguageWrapper.Get("ChunksPrice", "ChunkRent"); }
            }

            /// <summary>
            /// Common.YouHave reads the same key from the Common sheet; this one comes from
            /// ChunkRent.
            /// </summary>
            public static string YouHave
            {
                get { return LanguageWrapper.Get("YouHave", "ChunkRent"); }
            }

            public static string RentChunk
            {
                get { return LanguageWrapper.Get("RentChunk", "ChunkRent"); }
            }

            public static string ChunkRentals
            {
                get { return LanguageWrapper.Get("ChunkRentals", "ChunkRent"); }
            }

            public static string ShowAlert
            {
                get { return LanguageWrapper.Get("ShowAlert", "ChunkRent"); }
            }

            public static string RemoveExpiredChunks {
                get { return LanguageWrapper.Get("RemoveExpiredChunks", "ChunkRent"); }
            }

            public static string RemoveAllExpiredChunks {
                get { return LanguageWrapper.Get("RemoveAllExpiredChunks", "ChunkRent"); }
            }

            public static string CleanupExpired {
                get { return LanguageWrapper.Get("CleanupExpired", "ChunkRent"); }
            }

            public static string CantChangeTitleExpiredChunk {
                get { return LanguageWrapper.Get("CantChangeTitleExpiredChunk", "ChunkRent"); }
            }

            public static string CantRemoveNonExpiredChunk {
                get { return LanguageWrapper.Get("CantRemoveNonExpiredChunk", "ChunkRent"); }
            }

            public static string SpawnZoneBuild {
                get { return LanguageWrapper.Get("SpawnZoneBuild", "ChunkRent"); }
            }

            public static string NotHaveRentedChunks {
                get { return LanguageWrapper.Get("NotHaveRentedChunks", "ChunkRent"); }
            }

            public static string RentChunkButtonClick {
                get { return LanguageWrapper.Get("RentChunkButtonClick", "ChunkRent"); }
            }

            public static string NotRentableChunk {
                get { return LanguageWrapper.Get("NotRentableChunk", "ChunkRent"); }
            }

            public static string LongPressTip {
                get { return LanguageWrapper.Get("LongPressTip", "ChunkRent"); }
            }

            /// <summary>
            /// Reads from the Common sheet rather than ChunkRent, so it returns the same entry as
            /// Common.Delete, and the ChunkRent sheet needs no Delete entry for it.
            /// </summary>
            public static string Delete {
                get { return LanguageWrapper.Get("Delete", "Common"); }
            }

            public static string ShareChunksWithFriends
            {
                get { return LanguageWrapper.Get("ShareChunksWithFriends", "ChunkRent"); }
            }

            public static string BonusChunk
            {
                get { return LanguageWrapper.Get("BonusChunk", "ChunkRent"); }
            }

            public static string ChangesWillExpire
            {
                get { return LanguageWrapper.Get("ChangesWillExpire", "ChunkRent"); }
            }

            public static string Ignore
            {
                get { return LanguageWrapper.Get("Ignore", "ChunkRent"); }
            }

            /// <summary>
            /// The key is SuccessfulChunkRent with one l, so a search of the sheet by the
            /// property's spelling does not find it.
            /// </summary>
            public static string SuccessfullChunkRent
            {
                get { return LanguageWrapper.Get("SuccessfulChunkRent", "ChunkRent"); }
            }

            public static string StartBuilding
            {
                get { return LanguageWrapper.Get("StartBuilding", "ChunkRent"); }
            }
        }

        /// <summary>
        /// Error texts from the Errors sheet, each key spelled like its property. A plain class
        /// with only static members, like ActionErrors, which holds a different set of error keys
        /// in its own sheet.
        /// </summary>
        public class Errors
        {
            public static string BadWord
            {
                get { return LanguageWrapper.Get("BadWord", "Errors"); }
            }

            public static string EnterRoomFailed
            {
                get { return LanguageWrapper.Get("EnterRoomFailed", "Errors"); }
            }

            public static string Error
            {
                get { return LanguageWrapper.Get("Error", "Errors"); }
            }

            public static string ErrorConnection
            {
                get { return LanguageWrapper.Get("ErrorConnection", "Errors"); }
            }

            public static string ErrorConnection2
            {
                get { return LanguageWrapper.Get("ErrorConnection2", "Errors"); }
            }

            public static string ErrorConnectionLost
            {
                get { return LanguageWrapper.Get("ErrorConnectionLost", "Errors"); }
            }

            public static string ErrorLoginBadWord
            {
                get { return LanguageWrapper.Get("ErrorLoginBadWord", "Errors"); }
            }

            /// <summary>
            /// The ErrorLogin group, from ErrorLoginBadWord through ErrorLoginIllegalSymbol, are
            /// separate keys; the text is returned as stored, and any further handling is up to the
            /// caller.
            /// </summary>
            public static string ErrorLoginDeviceBannedFormat
            {
                get { return LanguageWrapper.Get("ErrorLoginDeviceBannedFormat", "Errors"); }
            }

            public static string ErrorLoginDeviceIdBlacklisted
            {
                get { return LanguageWrapper.Get("ErrorLoginDeviceIdBlacklisted", "Errors"); }
            }

            public static string ErrorLoginIpBannedFormat
            {
                get { return LanguageWrapper.Get("ErrorLoginIpBannedFormat", "Errors"); }
            }

            public static string ErrorLoginIpBlacklisted
            {
                get { return LanguageWrapper.Get("ErrorLoginIpBlacklisted", "Errors"); }
            }

            public static string ErrorLoginNameForbidden
            {
                get { return LanguageWrapper.Get("ErrorLoginNameForbidden", "Errors"); }
            }

            public static string ErrorLoginNicknameAlreadyInUse
            {
                get { return LanguageWrapper.Get("ErrorLoginNicknameAlreadyInUse", "Errors"); }
            }

            public static string ErrorLoginNullPlayerName
            {
                get { return LanguageWrapper.Get("ErrorLoginNullPlayerName", "Errors"); }
            }

            public static string ErrorLoginTooLong
            {
                get { return LanguageWrapper.Get("ErrorLoginTooLong", "Errors"); }
            }

            public static string ErrorLoginUnknownError
            {
                get { return LanguageWrapper.Get("ErrorLoginUnknownError", "Errors"); }
            }

            public static string InvalidChatMessage
            {
                get { return LanguageWrapper.Get("InvalidChatMessage", "Errors"); }
            }

            public static string TeleportInvalidCoordinates
            {
                get { return LanguageWrapper.Get("TeleportInvalidCoordinates", "Errors"); }
            }

            /// <summary>
            /// StorePurchaseError, ServerPurchaseError, StoreError, AlreadyPurchased and
            /// PurchaseLimitReachedError are distinct entries in this sheet.
            /// </summary>
            public static string StorePurchaseError
            {
                get { return LanguageWrapper.Get("StorePurchaseError", "Errors"); }
            }

            public static string ServerPurchaseError
            {
                get { return LanguageWrapper.Get("ServerPurchaseError", "Errors"); }
            }

            public static string StoreError
            {
                get { return LanguageWrapper.Get("StoreError", "Errors"); }
            }

            public static string AlreadyPurchased
            {
                get { return LanguageWrapper.Get("AlreadyPurchased", "Errors"); }
            }

            public static string PleaseEnterWorldName
            {
                get { return LanguageWrapper.Get("PleaseEnterWorldName", "Errors"); }
            }

            /// <summary>
            /// Messages.EnglishOnly reads the same key from the Messages sheet, so two independent
            /// entries exist.
            /// </summary>
            public static string EnglishOnly
            {
                get { return LanguageWrapper.Get("EnglishOnly", "Errors"); }
            }

            public static string SpecialCharacter
            {
                get { return LanguageWrapper.Get("SpecialCharacter", "Errors"); }
            }

            public static string LicenseVerificationFailed {
                get { return LanguageWrapper.Get("LicenseVerificationFailed", "Errors"); }
            }

            public static string PurchaseLimitReachedError {
                get { return LanguageWrapper.Get("PurchaseLimitReachedError", "Errors"); }
            }

            public static string ErrorLoginIllegalSymbol {
                get { return LanguageWrapper.Get("ErrorLoginIllegalSymbol", "Errors"); }
            }
        }

        /// <summary>
        /// In-game labels from the Game sheet, each key spelled like its property.
        /// </summary>
        public static class Game
        {
            public static string Chat
            {
                get { return LanguageWrapper.Get("Chat", "Game"); }
            }

            public static string GameMenu
            {
                get { return LanguageWrapper.Get("GameMenu", "Game"); }
            }

            public static string Inventory
            {
                get { return LanguageWrapper.Get("Inventory", "Game"); }
            }

            public static string Menu
            {
                get { return LanguageWrapper.Get("Menu", "Game"); }
            }

            /// <summary>
            /// South, North, East and West are four separate keys.
            /// </summary>
            public static string South
            {
                get { return LanguageWrapper.Get("South", "Game"); }
            }

            public static string North
            {
                get { return LanguageWrapper.Get("North", "Game"); }
            }

            public static string East
            {
                get { return LanguageWrapper.Get("East", "Game"); }
            }

            public static string West
            {
                get { return LanguageWrapper.Get("West", "Game"); }
            }

            /// <summary>
            /// TTLDaysHours and TTLHoursMinutes are two keys; choosing between them is left to the
            /// caller.
            /// </summary>
            public static string TTLDaysHours
            {
                get { return LanguageWrapper.Get("TTLDaysHours", "Game"); }
            }

            public static string TTLHoursMinutes
            {
                get { return LanguageWrapper.Get("TTLHoursMinutes", "Game"); }
            }

            /// <summary>
            /// Creative and survival each have their own key for this text, so the two modes can be
            /// worded differently.
            /// </summary>
            public static string CreativeSpawnOccupiedZoneLeave {
                get { return LanguageWrapper.Get("CreativeSpawnOccupiedZoneLeave", "Game"); }
            }

            public static string SurvivalSpawnOccupiedZoneLeave {
                get { return LanguageWrapper.Get("SurvivalSpawnOccupiedZoneLeave", "Game"); }
            }
        }

        /// <summary>
        /// Fixed item identifier strings, initialized once with the type and never looked up
        /// through LanguageWrapper. Values are mostly upper snake case, with PascalCase runs, and a
        /// dozen or so equal values in Blocks, so the string alone does not say which class it came
        /// from.
        /// </summary>
        public class Items
        {
            /// <summary>
            /// Apple and GoldenApple are upper snake case, while EnchantedGoldenApple further down
            /// is the PascalCase EnchantedGoldenApple.
            /// </summary>
            public static string Apple = "APPLE";

            public static string GoldenApple = "GOLDEN_APPLE";

            public static string Bed = "BED";

            public static string Bread = "BREAD";

            /// <summary>
            /// The item is BRICK, singular, while Blocks.BrickBlock holds BRICKS, so the two never
            /// compare equal.
            /// </summary>
            public static string Brick = "BRICK";
            
            /// <summary>
            /// The four bucket values share the BUCKET_ prefix: BUCKET_EMPTY, BUCKET_LAVA,
            /// BUCKET_MILK and BUCKET_WATER.
            /// </summary>
            public static string BucketEmpty = "BUCKET_EMPTY";
            
            public static string BucketLava = "BUCKET_LAVA";
            
            public static string BucketMilk = "BUCKET_MILK";
            
            public static string BucketWater = "BUCKET_WATER";

            /// <summary>
            /// BLAZEPOWDER is run-together upper case, while BlazeRod further down is PascalCase.
            /// </summary>
            public static string BlazePowder = "BLAZEPOWDER";

            public static string Carrot = "CARROT";

            public static string SpruceDoor = "SPRUCE_DOOR";

            public static string Clay = "CLAY";

            public static string Coal = "COAL";

            /// <summary>
            /// Cooked and raw foods pair as COOKED_ and RAW_ for chicken, porkchop, rabbit, fish
            /// and salmon; beef pairs RAW_BEEF with STEAK, and mutton uses the PascalCase RawMutton
            /// and CookedMutton.
            /// </summary>
            public static string CookedChiken = "COOKED_CHICKEN";

            public static string CookedPorkchop = "COOKED_PORKCHOP";

            public static string CookedPotato = "COOKED_POTATO";

            public static string CookedRabbit = "COOKED_RABBIT";

            /// <summary>
            /// Tools follow MATERIAL_TOOL for diamond, gold, iron, stone and wood (AXE, HOE,
            /// PICKAXE, SHOVEL, SWORD). Armour pieces (HELMET, CHEST, LEGS, BOOTS) exist for
            /// diamond, gold, iron, leather and chain. Chain has no tools, and stone and wood have
            /// no armour pieces here.
            /// </summary>
            public static string DiamondAxe = "DIAMOND_AXE";

            public static string DiamondBoots = "DIAMOND_BOOTS";

            /// <summary>
            /// DIAMOND_CHEST belongs to the HELMET/CHEST/LEGS/BOOTS group and is a different string
            /// from Blocks.Chest, which is CHEST.
            /// </summary>
            public static string DiamondChest = "DIAMOND_CHEST";

            public static string DiamondHelmet = "DIAMOND_HELMET";

            public static string DiamondHoe = "DIAMOND_HOE";

            /// <summary>
            /// DiamondIngot, GoldIngot and IronIngot share the _INGOT suffix, while GoldNugget
            /// further down is GOLD_NUGGET.
            /// </summary>
            public static string DiamondIngot = "DIAMOND_INGOT";

            public static string DiamondLegs = "DIAMOND_LEGS";

            public static string DiamondPickAxe = "DIAMOND_PICKAXE";

            public static string DiamondShovel = "DIAMOND_SHOVEL";

            public static string DiamondSword = "DIAMOND_SWORD";

            public static string Egg = "EGG";

            public static string SugarCane = "SUGAR_CANE";

            public static string Feather = "FEATHER";

            public static string GoldAxe = "GOLD_AXE";

            public static string GoldBoots = "GOLD_BOOTS";

            public static string GoldChest = "GOLD_CHEST";

            public static string GoldHelmet = "GOLD_HELMET";

            public static string GoldHoe = "GOLD_HOE";

            public static string GoldIngot = "GOLD_INGOT";

            public static string GoldLegs = "GOLD_LEGS";

            public static string GoldPickAxe = "GOLD_PICKAXE";

            public static string GoldShovel = "GOLD_SHOVEL";

            public static string GoldSword = "GOLD_SWORD";

            public static string IronAxe = "IRON_AXE";

            public static string IronBoots = "IRON_BOOTS";

            public static string IronChest = "IRON_CHEST";

            public static string IronDoor = "IRON_DOOR";

            public static string IronHelmet = "IRON_HELMET";

            public static string IronHoe = "IRON_HOE";

            public static string IronIngot = "IRON_INGOT";

            public static string IronLegs = "IRON_LEGS";

            public static string IronPickAxe = "IRON_PICKAXE";

            public static string IronShovel = "IRON_SHOVEL";

            public static string IronSword = "IRON_SWORD";

            /// <summary>
            /// Identical to Blocks.LilyPad.
            /// </summary>
            public static string LilyPad = "LILY_PAD";

            public static string Leather = "LEATHER";

            public static string LeatherBoots = "LEATHER_BOOTS";

            public static string LeatherChest = "LEATHER_CHEST";

            public static string LeatherHelmet = "LEATHER_HELMET";

            public static string LeatherLegs = "LEATHER_LEGS";

            public static string ChainBoots = "CHAIN_BOOTS";

            public static string ChainChest = "CHAIN_CHEST";

            public static string ChainHelmet = "CHAIN_HELMET";

            public static string ChainLegs = "CHAIN_LEGS";

            /// <summary>
            /// Holds MELON, as Blocks.MelonBlock does; MelonSlice, MelonSeeds and GlisteringMelon
            /// are separate values.
            /// </summary>
            public static string Melon = "MELON";

            public static string MelonSlice = "MELON_SLICE";

            public static string MelonSeeds = "MELON_SEEDS";

            public static string PoisonousPotato = "POISONOUS_POTATO";

            public static string Potato = "POTATO";

            public static string PumpkinSeeds = "PUMPKIN_SEEDS";

            public static string RawBeef = "RAW_BEEF";

            public static string RawRabbit = "RAW_RABBIT";

            public static string RawChiken = "RAW_CHICKEN";

            public static string RawPorkchop = "RAW_PORKCHOP";

            /// <summary>
            /// The only value in this class ending in _ID, so it cannot be derived from the field
            /// name the way most others can.
            /// </summary>
            public static string RottenFlash = "ROTTEN_FLESH_ID";

            public static string Seeds = "SEEDS";

            public static string Shears = "SHEARS";

            // Not FLAX
            public static string String = "STRING";

            /// <summary>
            /// SpiderEye is PascalCase, while FermentedSpiderEye holds the upper snake
            /// FERMENTED_SPIDER_EYE.
            /// </summary>
            public static string SpiderEye = "SpiderEye";

            public static string Steak = "STEAK";

            public static string Stick = "STICK";

            public static string StoneAxe = "STONE_AXE";

            public static string StoneHoe = "STONE_HOE";

            public static string StonePickAxe = "STONE_PICKAXE";

            public static string StoneShovel = "STONE_SHOVEL";

            public static string StoneSword = "STONE_SWORD";

            public static string Wheat = "WHEAT";

            public static string WoodAxe = "WOOD_AXE";

            /// <summary>
            /// WOOD_DOOR differs from Blocks.WoodenDoor, which holds WOODEN_DOOR, whereas the
            /// spruce, birch and jungle doors hold the same strings in both classes.
            /// </summary>
            public static string WoodDoor = "WOOD_DOOR";

            public static string WoodHoe = "WOOD_HOE";

            public static string WoodPickAxe = "WOOD_PICKAXE";

            public static string WoodShovel = "WOOD_SHOVEL";

            public static string WoodSword = "WOOD_SWORD";

            public static string BirchDoor = "BIRCH_DOOR";

            public static string JungleDoor = "JUNGLE_DOOR";

            public static string Bowl = "BOWL";

            public static string Bone = "BONE";

            public static string MushroomStew = "MUSHROOM_STEW";

            public static string RabbitStew = "RABBIT_STEW";

            public static string Sugar = "SUGAR";

            public static string PumpkinPie = "PUMPKIN_PIE";

            public static string Cauldron = "CAULDRON";

            public static string GlassBottle = "GLASSBOTTLE";

            /// <summary>
            /// Potion holds POTION and WaterPotion holds WATERPOTION, and neither equals
            /// Potions.Water, which is WATER.
            /// </summary>
            public static string Potion = "POTION";

            public static string RedstoneDust = "REDSTONE_DUST";

            public static string NetherWart = "NETHER_WART";

            public static string GhastTear = "GHAST_TEAR";

            public static string RabbitFoot = "RABBIT_FOOT";

            public static string MagmaCream = "MAGMA_CREAM";

            public static string GlowstoneDust = "GLOWSTONE_DUST";

            public static string FermentedSpiderEye = "FERMENTED_SPIDER_EYE";

            public static string GoldenCarrot = "GOLDEN_CARROT";

            public static string GlisteringMelon = "GLISTERING_MELON";

            public static string GoldNugget = "GOLD_NUGGET";

            public static string Slimeball = "SLIMEBALL";
            
            public static string Pufferfish = "PUFFERFISH";
            
            public static string WaterPotion = "WATERPOTION";

            /// <summary>
            /// Same string as Blocks.Unknown, so the two cannot be told apart by value.
            /// </summary>
            public static string Unknown = "Unknown";

            public static string RawMutton = "RawMutton";
            
            public static string CookedMutton = "CookedMutton";

            public static string Bow = "BOW";
            
            public static string FishingRod = "FISHING_ROD";
            
            public static string Arrow = "ARROW";
            
            /// <summary>
            /// TIPPEDARROW is run-together, unlike the ARROW_ values in the Arrows region below.
            /// </summary>
            public static string TippedArrow = "TIPPEDARROW";
            
            public static string Snowball = "SNOWBALL";

            public static string Cake = "CAKE";

            public static string BrewingStand = "BREWING_STAND";

            public static string EnchantedGoldenApple = "EnchantedGoldenApple";

            public static string RabbitHide = "RabbitHide";

            public static string Flint = "Flint";

            public static string FlintAndSteel = "FlintAndSteel";

            public static string BlazeRod = "BlazeRod";

            public static string Gunpowder = "Gunpowder";

            public static string BeetrootSeeds = "BeetrootSeeds";

            public static string Beetroot = "Beetroot";

            public static string BeetrootSoup = "BeetrootSoup";

            public static string RawFish = "RAW_FISH";

            public static string RawSalmon = "RAW_SALMON";

            public static string Clownfish = "CLOWNFISH";

            public static string CookedFish = "COOKED_FISH";

            public static string CookedSalmon = "COOKED_SALMON";

            /// <summary>
            /// The dye values from InkSac through Charcoal are PascalCase and equal to their field
            /// names, unlike Bone, which is the upper case BONE.
            /// </summary>
            public static string InkSac = "InkSac";

            public static string RoseRed = "RoseRed";

            public static string CactusGreen = "CactusGreen";

            public static string CocoaBeans = "CocoaBeans";

            public static string PurpleDye = "PurpleDye";

            public static string CyanDye = "CyanDye";

            public static string LightGrayDye = "LightGrayDye";

            public static string GrayDye = "GrayDye";

            public static string PinkDye = "PinkDye";

            public static string LimeDye = "LimeDye";

            public static string DandelionYellow = "DandelionYellow";

            public static string LightBlueDye = "LightBlueDye";

            public static string MagentaDye = "MagentaDye";

            public static string OrangeDye = "OrangeDye";

            public static string LapisLazuli = "LapisLazuli";

            public static string BoneMeal = "BoneMeal";

            public static string Charcoal = "Charcoal";

            public static string Cookie = "COOKIE";

            #region Arrows
            /// <summary>
            /// Each arrow value is ARROW_ followed by the value of the same-named Potions field,
            /// for example Potions.Poison POISON and ArrowPoison ARROW_POISON. Potions.Water has no
            /// arrow counterpart.
            /// </summary>
            public static string ArrowRegeneration = "ARROW_REGENERATION";

            public static string ArrowSwiftness = "ARROW_SWIFTNESS";

            public static string ArrowFireResistance = "ARROW_FIRERESISTANCE";

            public static string ArrowPoison = "ARROW_POISON";

            public static string ArrowHealing = "ARROW_HEALING";

            public static string ArrowNightVision = "ARROW_NIGHTVISION";

            public static string ArrowWeakness = "ARROW_WEAKNESS";

            /// <summary>
            /// Its suffix matches Potions.Strength character for character, so changing one of the
            /// two values breaks the shared pattern unless the other changes too.
            /// </summary>
            public static string ArrowStrength = "ARROW_STRENGHT";

            public static string ArrowSlowness = "ARROW_SLOWNESS";

            public static string ArrowLeaping = "ARROW_LEAPING";

            public static string ArrowHarming = "ARROW_HARMING";

            public static string ArrowWaterBreathing = "ARROW_WATERBREATHING";

            public static string ArrowInvisibility = "ARROW_INVISIBILITY";

            public static string ArrowLuck = "ARROW_LUCK";

            public static string ArrowAwkward = "ARROW_AWKWARD";

            public static string ArrowThick = "ARROW_THICK";

            public static string ArrowMundaneExtended = "ARROW_MUNDANEEXTENDED";

            public static string ArrowMundane = "ARROW_MUNDANE";

            /// <summary>
            /// The suffix UNKNOWN matches Potions.Unknown, not the mixed-case Unknown of Items and
            /// Blocks.
            /// </summary>
            public static string ArrowUnknown = "ARROW_UNKNOWN";

            #endregion Arrows

            /// <summary>
            /// Head values share the _HEAD suffix: ZOMBIE_HEAD, SKELETON_HEAD and CREEPER_HEAD.
            /// </summary>
            public static string ZombieHead = "ZOMBIE_HEAD";

            public static string SkeletonHead = "SKELETON_HEAD";

            public static string CreeperHead = "CREEPER_HEAD";
        }

        /// <summary>
        /// Mob names from the Mobs sheet. Unlike most classes, the keys are upper snake case rather
        /// than copies of the property names; for example, Chicken asks for CHICKEN.
        /// </summary>
        public static class Mobs
        {
            public static string Chicken
            {
                get { return LanguageWrapper.Get("CHICKEN", "Mobs"); }
            }

            public static string Cow
            {
                get { return LanguageWrapper.Get("COW", "Mobs"); }
            }

            public static string Creeper
            {
                get { return LanguageWrapper.Get("CREEPER", "Mobs"); }
            }

            public static string Pig
            {
                get { return LanguageWrapper.Get("PIG", "Mobs"); }
            }

            public static string Skeleton
            {
                get { return LanguageWrapper.Get("SKELETON", "Mobs"); }
            }

            public static string Rabbit
            {
                get { return LanguageWrapper.Get("RABBIT", "Mobs"); }
            }

            public static string Sheep
            {
                get { return LanguageWrapper.Get("SHEEP", "Mobs"); }
            }

            public static string Slime
            {
                get { return LanguageWrapper.Get("SLIME", "Mobs"); }
            }

            public static string Spider
            {
                get { return LanguageWrapper.Get("SPIDER", "Mobs"); }
            }

            public static string Silverfish
            {
                get { return LanguageWrapper.Get("SILVERFISH", "Mobs"); }
            }

            public static string Zombie
            {
                get { return LanguageWrapper.Get("ZOMBIE", "Mobs"); }
            }

            public static string Enderman
            {
                get { return LanguageWrapper.Get("ENDERMAN", "Mobs"); }
            }

            public static string Witch
            {
                get { return LanguageWrapper.Get("WITCH", "Mobs"); }
            }

            /// <summary>
            /// The young animals, Lamb, Calf, Chick, Piglet and later Wolfling, have keys of their
            /// own rather than being built from the adult names.
            /// </summary>
            public static string Lamb
            {
                get { return LanguageWrapper.Get("LAMB", "Mobs"); }
            }

            public static string Calf
            {
                get { return LanguageWrapper.Get("CALF", "Mobs"); }
            }

            public static string Chick
            {
                get { return LanguageWrapper.Get("CHICK", "Mobs"); }
            }

            public static string Piglet
            {
                get { return LanguageWrapper.Get("PIGLET", "Mobs"); }
            }

            public static string Ocelot
            {
                get { return LanguageWrapper.Get("OCELOT", "Mobs"); }
            }

            public static string Cat
            {
                get { return LanguageWrapper.Get("CAT", "Mobs"); }
            }

            public static string Wolf
            {
                get { return LanguageWrapper.Get("WOLF", "Mobs"); }
            }

            public static string Wolfling
            {
                get { return LanguageWrapper.Get("WOLFLING", "Mobs"); }
            }

            /// <summary>
            /// Asks for UNKNOWN in the Mobs sheet, which has no link to the Unknown identifier
            /// fields in Blocks and Items.
            /// </summary>
            public static string Unknown
            {
                get { return LanguageWrapper.Get("UNKNOWN", "Mobs"); }
            }

            /// <summary>
            /// The key is IRONGOLEM with no underscore, while ZombiePigman asks for ZOMBIE_PIGMAN,
            /// so the key form cannot be guessed from the property name alone.
            /// </summary>
            public static string IronGolem
            {
                get { return LanguageWrapper.Get("IRONGOLEM", "Mobs"); }
            }

            public static string ZombiePigman {
                get { return LanguageWrapper.Get("ZOMBIE_PIGMAN", "Mobs"); }
            }

            public static string Ghast {
                get { return LanguageWrapper.Get("GHAST", "Mobs"); }
            }
        }

        /// <summary>
        /// Three labels from the Brewing sheet, with upper case keys: INGREDIENT, FUEL and RESULT.
        /// </summary>
        public static class Brewing
        {
            public static string Ingredient
            {
                get { return LanguageWrapper.Get("INGREDIENT", "Brewing"); }
            }

            public static string Fuel
            {
                get { return LanguageWrapper.Get("FUEL", "Brewing"); }
            }

            public static string Result
            {
                get { return LanguageWrapper.Get("RESULT", "Brewing"); }
            }
        }

        /// <summary>
        /// Main menu labels from the MainMenu sheet. Keys match their property names except
        /// HelloUsername.
        /// </summary>
        public static class MainMenu
        {
            public static string Download
            {
                get { return LanguageWrapper.Get("Download", "MainMenu"); }
            }

            public static string ExitConfirmation
            {
                get { return LanguageWrapper.Get("ExitConfirmation", "MainMenu"); }
            }

            /// <summary>
            /// The property is HelloUsername but the key is Greetings; Tutorial.Greetings asks for
            /// the same key in the Tutorial sheet, and the two are separate entries.
            /// </summary>
            public static string HelloUsername
            {
                get { return LanguageWrapper.Get("Greetings", "MainMenu"); }
            }

            public static string More
            {
                get { return LanguageWrapper.Get("More", "MainMenu"); }
            }

            public static string PlayingAsGuest
            {
                get { return LanguageWrapper.Get("PlayingAsGuest", "MainMenu"); }
            }

            public static string Quit
            {
                get { return LanguageWrapper.Get("Quit", "MainMenu"); }
            }

            public static string Rate
            {
                get { return LanguageWrapper.Get("Rate", "MainMenu"); }
            }

            public static string Version
            {
                get { return LanguageWrapper.Get("Version", "MainMenu"); }
            }

            public static string MapSelect
            {
                get { return LanguageWrapper.Get("MapSelect", "MainMenu"); }
            }

            public static string NicknameCorrected
            {
                get { return LanguageWrapper.Get("NicknameCorrected", "MainMenu"); }
            }

            public static string Change
            {
                get { return LanguageWrapper.Get("Change", "MainMenu"); }
            }

            public static string EmailRegistration
            {
                get { return LanguageWrapper.Get("EmailRegistration", "MainMenu"); }
            }

            /// <summary>
            /// ParentalControl has properties with these same four key names (EnterEmailLabel,
            /// EnterEmailMessage, EnterPasswordLabel, EnterPasswordMessage), looked up in its own
            /// sheet.
            /// </summary>
            public static string EnterEmailLabel
            {
                get { return LanguageWrapper.Get("EnterEmailLabel", "MainMenu"); }
            }

            public static string EnterEmailMessage
            {
                get { return LanguageWrapper.Get("EnterEmailMessage", "MainMenu"); }
            }

            public static string EnterNicknameLabel
            {
                get { return LanguageWrapper.Get("EnterNicknameLabel", "MainMenu"); }
            }

            public static string EnterNicknameMessage
            {
                get { return LanguageWrapper.Get("EnterNicknameMessage", "MainMenu"); }
            }

            public static string EnterPasswordLabel
            {
                get { return LanguageWrapper.Get("EnterPasswordLabel", "MainMenu"); }
            }

            public static string EnterPasswordMessage
            {
                get { return LanguageWrapper.Get("EnterPasswordMessage", "MainMenu"); }
            }

            public static string RegistrationButton
            {
                get { return LanguageWrapper.Get("RegistrationButton", "MainMenu"); }
            }

            public static string ResetPasswordButton
            {
                get { return LanguageWrapper.Get("ResetPasswordButton", "MainMenu"); }
            }

            /// <summary>
            /// Separate from ParentalControl.WrongPassword and ActionErrors.BadCredentials, which
            /// are other entries in other sheets.
            /// </summary>
            public static string WrongPasswordMessage
            {
                get { return LanguageWrapper.Get("WrongPasswordMessage", "MainMenu"); }
            }

            public static string CheckEmailLabel
            {
                get { return LanguageWrapper.Get("CheckEmailLabel", "MainMenu"); }
            }

            public static string CheckEmailMessage
            {
                get { return LanguageWrapper.Get("CheckEmailMessage", "MainMenu"); }
            }

            public static string Bonus
            {
                get { return LanguageWrapper.Get("Bonus", "MainMenu"); }
            }
        }

        /// <summary>
        /// Message texts from the Messages sheet, a plain class with only static members. Several
        /// key names also occur in other sheets, such as Coins, Respawn, EnglishOnly, EnterMessage,
        /// RestoreDefaults and Send, and each sheet keeps its own entry.
        /// </summary>
        public class Messages
        {
            /// <summary>
            /// DeferredPurchaseProcessed and the three IOS deferred purchase keys further down are
            /// four separate entries.
            /// </summary>
            public static string DeferredPurchaseProcessed
            {
                get { return LanguageWrapper.Get("DeferredPurchaseProcessed", "Messages"); }
            }

            public static string ApplicationCrashedWarning {
                get { return LanguageWrapper.Get("ApplicationCrashedWarning", "Messages"); }
            }

            public static string InventoryIsFullWarning
            {
                get { return LanguageWrapper.Get("InventoryIsFullWarning", "Messages"); }
            }

            public static string PickUpInventoryIsFullWarning
            {
                get { return LanguageWrapper.Get("PickUpInventoryIsFullWarning", "Messages"); }
            }

            /// <summary>
            /// ArrowDescription and ArrowDescriptionSurvival are separate keys, so the two modes
            /// can be worded differently; ArrowTitle is a third entry.
            /// </summary>
            public static string ArrowDescription
            {
                get { return LanguageWrapper.Get("ArrowDescription", "Messages"); }
            }

            public static string ArrowDescriptionSurvival
            {
                get { return LanguageWrapper.Get("ArrowDescriptionSurvival", "Messages"); }
            }

            public static string ArrowTitle
            {
                get { return LanguageWrapper.Get("ArrowTitle", "Messages"); }
            }

            public static string RentedChunkTitle
            {
                get { return LanguageWrapper.Get("RentedChunkTitle", "Messages"); }
            }

            public static string RentedChunkMessage
            {
                get { return LanguageWrapper.Get("RentedChunkMessage", "Messages"); }
            }

            public static string ConfirmChunksRent
            {
                get { return LanguageWrapper.Get("ConfirmChunksRent", "Messages"); }
            }

            public static string CriticalUpdateAvailable
            {
                get { return LanguageWrapper.Get("CriticalUpdateAvailable", "Messages"); }
            }

            public static string EmailForFeedback
            {
                get { return LanguageWrapper.Get("EmailForFeedback", "Messages"); }
            }

            public static string EnterChunkTitle
            {
                get { return LanguageWrapper.Get("EnterChunkTitle", "Messages"); }
            }

            /// <summary>
            /// Errors.EnglishOnly asks for the same key in the Errors sheet.
            /// </summary>
            public static string EnglishOnly
            {
                get { return LanguageWrapper.Get("EnglishOnly", "Messages"); }
            }

            /// <summary>
            /// Friendship.EnterMessage asks for the same key in the Friendship sheet.
            /// </summary>
            public static string EnterMessage
            {
                get { return LanguageWrapper.Get("EnterMessage", "Messages"); }
            }

            public static string EnterNameLabel
            {
                get { return LanguageWrapper.Get("EnterNameLabel", "Messages"); }
            }


            /// <summary>
            /// Options.AverageFPSInterval is the matching options label, looked up in the Options
            /// sheet.
            /// </summary>
            public static string EnterAverageFPSInterval
            {
                get { return LanguageWrapper.Get("EnterAverageFPSInterval", "Messages"); }
            }

            public static string EnterNameMessage
            {
                get { return LanguageWrapper.Get("EnterNameMessage", "Messages"); }
            }

            public static string FacebookLogin
            {
                get { return LanguageWrapper.Get("FacebookLogin", "Messages"); }
            }

            public static string FacebookLoginNeeded
            {
                get { return LanguageWrapper.Get("FacebookLoginNeeded", "Messages"); }
            }

            public static string Goal
            {
                get { return LanguageWrapper.Get("Goal", "Messages"); }
            }

            public static string HitPlayerInSpawnZone
            {
                get { return LanguageWrapper.Get("HitPlayerInSpawnZone", "Messages"); }
            }

            /// <summary>
            /// CannotHitPlayer and HitPlayerInSpawnZone are separate keys here; Survival.HitPlayer
            /// is another entry in the Survival sheet.
            /// </summary>
            public static string CannotHitPlayer
            {
                get { return LanguageWrapper.Get("CannotHitPlayer", "Messages"); }
            }

            public static string InviteFriendsWithoutLoginMessage
            {
                get { return LanguageWrapper.Get("InviteFriendsWithoutLoginMessage", "Messages"); }
            }

            public static string Login
            {
                get { return LanguageWrapper.Get("Login", "Messages"); }
            }

            public static string LoginAsFacebook
            {
                get { return LanguageWrapper.Get("LoginAsFacebook", "Messages"); }
            }

            public static string MemoryWarning
            {
                get { return LanguageWrapper.Get("MemoryWarning", "Messages"); }
            }

            public static string NeverShown
            {
                get { return LanguageWrapper.Get("NeverShown", "Messages"); }
            }

            public static string PlayAsGuest
            {
                get { return LanguageWrapper.Get("PlayAsGuest", "Messages"); }
            }

            public static string PortalActivationFailed
            {
                get { return LanguageWrapper.Get("PortalActivationFailed", "Messages"); }
            }

            public static string PortalUse
            {
                get { return LanguageWrapper.Get("PortalUse", "Messages"); }
            }

            public static string ProblemReportTitle
            {
                get { return LanguageWrapper.Get("ProblemReportTitle", "Messages"); }
            }

            public static string RecordVideo
            {
                get { return LanguageWrapper.Get("RecordVideo", "Messages"); }
            }

            public static string RecordingVideoWithoutLoginMessage
            {
                get { return LanguageWrapper.Get("RecordingVideoWithoutLoginMessage", "Messages"); }
            }

            public static string ReducingChunkLoadRadius
            {
                get { return LanguageWrapper.Get("ReducingChunkLoadRadius", "Messages"); }
            }

            public static string ReportTheProblem
            {
                get { return LanguageWrapper.Get("ReportTheProblem", "Messages"); }
            }

            public static string RestorePosition
            {
                get { return LanguageWrapper.Get("RestorePosition", "Messages"); }
            }

            public static string ScreenshotName
            {
                get { return LanguageWrapper.Get("ScreenshotName", "Messages"); }
            }

            public static string SelectRentChunks
            {
                get { return LanguageWrapper.Get("SelectRentChunks", "Messages"); }
            }

            public static string SelectSkin
            {
                get { return LanguageWrapper.Get("SelectSkin", "Messages"); }
            }

            public static string ShareScreenshot
            {
                get { return LanguageWrapper.Get("ShareScreenshot", "Messages"); }
            }

            public static string ShareScreenshotWithoutLoginMessage
            {
                get { return LanguageWrapper.Get("ShareScreenshotWithoutLoginMessage", "Messages"); }
            }

            /// <summary>
            /// Common.Respawn asks for the same key in the Common sheet, and SingleplayerRespawn
            /// below is a further entry here.
            /// </summary>
            public static string Respawn
            {
                get { return LanguageWrapper.Get("Respawn", "Messages"); }
            }

            public static string SingleplayerRespawn
            {
                get { return LanguageWrapper.Get("SingleplayerRespawn", "Messages"); }
            }
            public static string IOSPurchaseDeferred {
                get { return LanguageWrapper.Get("IOSPurchaseDeferred", "Messages"); }
            }
            public static string IOSDeferredPurchaseSucceeded {
                get { return LanguageWrapper.Get("IOSDeferredPurchaseSucceeded", "Messages"); }
            }
            public static string IOSDeferredPurchaseFailed {
                get { return LanguageWrapper.Get("IOSDeferredPurchaseFailed", "Messages"); }
            }

            public static string PlayersListTitle
            {
                get { return LanguageWrapper.Get("PlayersListTitle", "Messages"); }
            }

            /// <summary>
            /// Bonus texts come in pairs sharing a stem: RegularBonus with RegularBonusMessage,
            /// FriendSuggestionBonus, FacebookRegistrationBonus, ClientUpdateBonus and UnknownBonus
            /// likewise. Each half is its own key, and RegularBonusNotification is a third
            /// RegularBonus entry.
            /// </summary>
            public static string RegularBonus
            {
                get { return LanguageWrapper.Get("RegularBonus", "Messages"); }
            }

            public static string ComeBackNotificationMessage
            {
                get { return LanguageWrapper.Get("ComeBackNotificationMessage", "Messages"); }
            }

            public static string RegularBonusMessage
            {
                get { return LanguageWrapper.Get("RegularBonusMessage", "Messages"); }
            }

            public static string FriendSuggestionBonus
            {
                get { return LanguageWrapper.Get("FriendSuggestionBonus", "Messages"); }
            }

            public static string FriendSuggestionBonusMessage
            {
                get { return LanguageWrapper.Get("FriendSuggestionBonusMessage", "Messages"); }
            }

            public static string FacebookRegistrationBonus
            {
                get { return LanguageWrapper.Get("FacebookRegistrationBonus", "Messages"); }
            }

            public static string FacebookRegistrationBonusMessage
            {
                get { return LanguageWrapper.Get("FacebookRegistrationBonusMessage", "Messages"); }
            }

            public static string UpdateAvailable
            {
                get { return LanguageWrapper.Get("UpdateAvailable", "Messages"); }
            }

            public static string Warning
            {
                get { return LanguageWrapper.Get("Warning", "Messages"); }
            }

            public static string Attention
            {
                get { return LanguageWrapper.Get("Attention", "Messages"); }
            }

            public static string YourMessage
            {
                get { return LanguageWrapper.Get("YourMessage", "Messages"); }
            }

            public static string YourPosition
            {
                get { return LanguageWrapper.Get("YourPosition", "Messages"); }
            }

            public static string AndGet
            {
                get { return LanguageWrapper.Get("AndGet", "Messages"); }
            }

            /// <summary>
            /// Common.Coins and Store.Coins ask for the same key in their own sheets.
            /// </summary>
            public static string Coins
            {
                get { return LanguageWrapper.Get("Coins", "Messages"); }
            }

            public static string Features
            {
                get { return LanguageWrapper.Get("Features", "Messages"); }
            }

            public static string ChunkExpirationNotification
            {
                get { return LanguageWrapper.Get("ChunkExpirationNotification", "Messages"); }
            }

            public static string SendReportWithoutEmail
            {
                get { return LanguageWrapper.Get("SendReportWithoutEmail", "Messages"); }
            }

            public static string SendReportWithIncorrectEmail
            {
                get { return LanguageWrapper.Get("SendReportWithIncorrectEmail", "Messages"); }
            }

            public static string BuildInSpawnRentChunksQuestion
            {
                get { return LanguageWrapper.Get("BuildInSpawnRentChunksQuestion", "Messages"); }
            }

            public static string BuildInSpawnTeleportQuestion
            {
                get { return LanguageWrapper.Get("BuildInSpawnTeleportQuestion", "Messages"); }
            }

            public static string LeftSpawnZoneMessage
            {
                get { return LanguageWrapper.Get("LeftSpawnZoneMessage", "Messages"); }
            }

            public static string GetPlanetCraft
            {
                get { return LanguageWrapper.Get("GetPlanetCraft", "Messages"); }
            }

            public static string GetPlanetOfCubes
            {
                get { return LanguageWrapper.Get("GetPlanetOfCubes", "Messages"); }
            }

            public static string ChangesRollback
            {
                get { return LanguageWrapper.Get("ChangesRollback", "Messages"); }
            }

            public static string ChangesRollbackMessage
            {
                get { return LanguageWrapper.Get("ChangesRollbackMessage", "Messages"); }
            }

            public static string RegularBonusNotification
            {
                get { return LanguageWrapper.Get("RegularBonusNotification", "Messages"); }
            }

            public static string ChunkExpiredNotification
            {
                get { return LanguageWrapper.Get("ChunkExpiredNotification", "Messages"); }
            }

            public static string PrivateChunksRestrictionOnTeleport
            {
                get { return LanguageWrapper.Get("PrivateChunksRestrictionOnTeleport", "Messages"); }
            }

            public static string UnableToLoadRewardedVideo
            {
                get { return LanguageWrapper.Get("UnableToLoadRewardedVideo", "Messages"); }
            }

            public static string UnknownBonus
            {
                get { return LanguageWrapper.Get("UnknownBonus", "Messages"); }
            }

            public static string ClientUpdateBonus
            {
                get { return LanguageWrapper.Get("ClientUpdateBonus", "Messages"); }
            }

            public static string ClientUpdateBonusMessage
            {
                get { return LanguageWrapper.Get("ClientUpdateBonusMessage", "Messages"); }
            }

            public static string UnknownBonusMessage
            {
                get { return LanguageWrapper.Get("UnknownBonusMessage", "Messages"); }
            }

            /// <summary>
            /// Options.RestoreDefaults asks for the same key in the Options sheet.
            /// </summary>
            public static string RestoreDefaults
            {
                get { return LanguageWrapper.Get("RestoreDefaults", "Messages"); }
            }

            public static string CantTeleportToFriendWhileYouDead
            {
                get { return LanguageWrapper.Get("CantTeleportToFriendWhileYouDead", "Messages"); }
            }

            public static string SingleplayerCreativeModeDescription
            {
                get { return LanguageWrapper.Get("SingleplayerCreativeModeDescription", "Messages"); }
            }

            public static string WorldName
            {
                get { return LanguageWrapper.Get("WorldName", "Messages"); }
            }

            public static string SingleplayerSurvivalModeDescription
            {
                get { return LanguageWrapper.Get("SingleplayerSurvivalModeDescription", "Messages"); }
            }

            public static string YouCanOnlySleepAtNight
            {
                get { return LanguageWrapper.Get("YouCanOnlySleepAtNight", "Messages"); }
            }

            public static string YouCantSleepMonstersNearby
            {
                get { return LanguageWrapper.Get("YouCantSleepMonstersNearby", "Messages"); }
            }

            public static string UpdateGame
            {
                get { return LanguageWrapper.Get("UpdateGame", "Messages"); }
            }

            public static string ForbiddenPatrolAreaForGolem {
                get { return LanguageWrapper.Get("ForbiddenPatrolAreaForGolem", "Messages"); }
            }

            public static string GenderSelection
            {
                get { return LanguageWrapper.Get("GenderSelection", "Messages"); }
            }

            public static string GenderSelectionMessage
            {
                get { return LanguageWrapper.Get("GenderSelectionMessage", "Messages"); }
            }

            public static string IsRoomAccessibleMessage {
                get { return LanguageWrapper.Get("IsRoomAccessibleMessage", "Messages"); }
            }

            /// <summary>
            /// Day, Today and Time are three separate short keys in this sheet.
            /// </summary>
            public static string Day {
                get { return LanguageWrapper.Get("Day", "Messages"); }
            }

            public static string Today {
                get { return LanguageWrapper.Get("Today", "Messages"); }
            }

            public static string Time {
                get { return LanguageWrapper.Get("Time", "Messages"); }
            }

            public static string DescribeYourProblem {
                get { return LanguageWrapper.Get("DescribeYourProblem", "Messages"); }
            }

            public static string EnterYourEmail {
                get { return LanguageWrapper.Get("EnterYourEmail", "Messages"); }
            }

            /// <summary>
            /// Windows.Send asks for the same key in the Windows sheet.
            /// </summary>
            public static string Send {
                get { return LanguageWrapper.Get("Send", "Messages"); }
            }

            public static string UpdateProblemTitle {
                get { return LanguageWrapper.Get("UpdateProblemTitle", "Messages"); }
            }

            public static string SendReportWithoutEmailTitle {
                get { return LanguageWrapper.Get("SendReportWithoutEmailTitle", "Messages"); }
            }

            public static string SendReportWithIncorrectEmailTitle {
                get { return LanguageWrapper.Get("SendReportWithoutEmailTitle", "Messages"); }
            }

            public static string SendAnyway {
                get { return LanguageWrapper.Get("SendAnyway", "Messages"); }
            }

            public static string ConfirmProblemReport {
                get { return LanguageWrapper.Get("ConfirmProblemReport", "Messages"); }
            }

            /// <summary>
            /// The review flow texts, RateUsMessage through ThanksForGoodReviewMessage, are
            /// separate keys; the matching buttons, Windows.RateNow and Windows.AskMeLater, come
            /// from the Windows sheet.
            /// </summary>
            public static string RateUsMessage {
                get { return LanguageWrapper.Get("RateUsMessage", "Messages"); }
            }

            public static string BadReviewMessage {
                get { return LanguageWrapper.Get("BadReviewMessage", "Messages"); }
            }

            public static string GoodReviewMessage {
                get { return LanguageWrapper.Get("GoodReviewMessage", "Messages"); }
            }

            public static string BadReviewSentMessage {
                get { return LanguageWrapper.Get("BadReviewSentMessage", "Messages"); }
            }

            public static string ThanksForGoodReviewMessage {
                get { return LanguageWrapper.Get("ThanksForGoodReviewMessage", "Messages"); }
            }

            /// <summary>
            /// AgeAndGender, AgeSelectionMessage, GenderSelection and GenderSelectionMessage are
            /// four keys here, while the age range labels are Options properties and the gender
            /// labels are Windows.Male and Windows.Female.
            /// </summary>
            public static string AgeAndGender {
                get { return LanguageWrapper.Get("AgeAndGender", "Messages"); }
            }

            public static string AgeSelectionMessage {
                get { return LanguageWrapper.Get("AgeSelectionMessage", "Messages"); }
            }

            /// <summary>
            /// FutureBonusWithDay and FutureBonusWithoutDay are two keys; choosing one is left to
            /// the caller.
            /// </summary>
            public static string FutureBonusWithDay {
                get { return LanguageWrapper.Get("FutureBonusWithDay", "Messages"); }
            }

            public static string FutureBonusWithoutDay {
                get { return LanguageWrapper.Get("FutureBonusWithoutDay", "Messages"); }
            }

            public static string DigTvBlockInBattleMode {
                get { return LanguageWrapper.Get("DigTvBlockInBattleMode", "Messages"); }
            }
        }

        /// <summary>
        /// Help window labels looked up in the OnlineHelpWindow sheet, whose name differs from the
        /// class name; each key matches its property.
        /// </summary>
        public static class OnlineHelp
        {
            public static string Facebook
            {
                get { return LanguageWrapper.Get("Facebook", "OnlineHelpWindow"); }
            }

            public static string Forum
            {
                get { return LanguageWrapper.Get("Forum", "OnlineHelpWindow"); }
            }

            public static string Support
            {
                get { return LanguageWrapper.Get("Support", "OnlineHelpWindow"); }
            }

            public static string Twitter
            {
                get { return LanguageWrapper.Get("Twitter", "OnlineHelpWindow"); }
            }

            public static string Updates
            {
                get { return LanguageWrapper.Get("Updates", "OnlineHelpWindow"); }
            }

            public static string PrivacyPolicy
            {
                get { return LanguageWrapper.Get("PrivacyPolicy", "OnlineHelpWindow"); }
            }

            public static string Videos
            {
                get { return LanguageWrapper.Get("Videos", "OnlineHelpWindow"); }
            }

            public static string WebSite
            {
                get { return LanguageWrapper.Get("WebSite", "OnlineHelpWindow"); }
            }

            public static string Wiki
            {
                get { return LanguageWrapper.Get("Wiki", "OnlineHelpWindow"); }
            }

            public static string YouTube
            {
                get { return LanguageWrapper.Get("YouTube", "OnlineHelpWindow"); }
            }

            /// <summary>
            /// Common.Name and OwnedRooms.Name ask for the same key in their own sheets.
            /// </summary>
            public static string Name
            {
                get { return LanguageWrapper.Get("Name", "OnlineHelpWindow"); }
            }

            /// <summary>
            /// The Key-suffixed properties from here to the end of the class are separate entries
            /// in the OnlineHelpWindow sheet, one for each listed control.
            /// </summary>
            public static string InventoryKey
            {
                get { return LanguageWrapper.Get("InventoryKey", "OnlineHelpWindow"); }
            }

            public static string ChatKey
            {
                get { return LanguageWrapper.Get("ChatKey", "OnlineHelpWindow"); }
            }

            public static string ListPlayersKey
            {
                get { return LanguageWrapper.Get("ListPlayersKey", "OnlineHelpWindow"); }
            }

            public static string FriendsListKey
            {
                get { return LanguageWrapper.Get("FriendsListKey", "OnlineHelpWindow"); }
            }

            public static string ReportKey
            {
                get { return LanguageWrapper.Get("ReportKey", "OnlineHelpWindow"); }
            }

            public static string MapKey
            {
                get { return LanguageWrapper.Get("MapKey", "OnlineHelpWindow"); }
            }

            public static string PageUpKey
            {
                get { return LanguageWrapper.Get("PageUpKey", "OnlineHelpWindow"); }
            }

            public static string PageDownKey
            {
                get { return LanguageWrapper.Get("PageDownKey", "OnlineHelpWindow"); }
            }

            public static string FlyUpKey
            {
                get { return LanguageWrapper.Get("FlyUpKey", "OnlineHelpWindow"); }
            }

            public static string FlyKey
            {
                get { return LanguageWrapper.Get("FlyKey", "OnlineHelpWindow"); }
            }

            public static string FlyDownKey
            {
                get { return LanguageWrapper.Get("FlyDownKey", "OnlineHelpWindow"); }
            }

            public static string SneakKey
            {
                get { return LanguageWrapper.Get("SneakKey", "OnlineHelpWindow"); }
            }

            public static string ForwardKey
            {
                get { return LanguageWrapper.Get("ForwardKey", "OnlineHelpWindow"); }
            }

            public static string BackwardKey
            {
                get { return LanguageWrapper.Get("BackwardKey", "OnlineHelpWindow"); }
            }

            public static string LeftKey
            {
                get { return LanguageWrapper.Get("LeftKey", "OnlineHelpWindow"); }
            }

            public static string RightKey
            {
                get { return LanguageWrapper.Get("RightKey", "OnlineHelpWindow"); }
            }

            public static string ChatShowKey
            {
                get { return LanguageWrapper.Get("ChatShowKey", "OnlineHelpWindow"); }
            }

            public static string ChatClearKey
            {
                get { return LanguageWrapper.Get("ChatClearKey", "OnlineHelpWindow"); }
            }

            public static string MouseShowKey
            {
                get { return LanguageWrapper.Get("MouseShowKey", "OnlineHelpWindow"); }
            }

            public static string RentChunksKey
            {
                get { return LanguageWrapper.Get("RentChunksKey", "OnlineHelpWindow"); }
            }
        }

        /// <summary>
        /// Settings labels from the Options sheet. Keys match their property names except the age
        /// range labels at the end, whose keys use a hyphen or a different case.
        /// </summary>
        public static class Options
        {
            public static string ChunkLoadRadius
            {
                get { return LanguageWrapper.Get("ChunkLoadRadius", "Options"); }
            }

            public static string ClassicTexture
            {
                get { return LanguageWrapper.Get("ClassicTexture", "Options"); }
            }

            public static string Controls
            {
                get { return LanguageWrapper.Get("Controls", "Options"); }
            }

            public static string CurrentTexturePack
            {
                get { return LanguageWrapper.Get("CurrentTexturePack", "Options"); }
            }

            /// <summary>
            /// FieldOfView and FieldOfViewInSurvival are separate keys, as are DisableNight and
            /// DisableNightInCreative.
            /// </summary>
            public static string FieldOfView
            {
                get { return LanguageWrapper.Get("FieldOfView", "Options"); }
            }

            public static string FieldOfViewInSurvival
            {
                get { return LanguageWrapper.Get("FieldOfViewInSurvival", "Options"); }
            }

            public static string DisableNightInCreative
            {
                get { return LanguageWrapper.Get("DisableNightInCreative", "Options"); }
            }

            public static string DisableNight
            {
                get { return LanguageWrapper.Get("DisableNight", "Options"); }
            }

            public static string EnableClouds
            {
                get { return LanguageWrapper.Get("EnableClouds", "Options"); }
            }

            public static string FancyGraphics
            {
                get { return LanguageWrapper.Get("FancyGraphics", "Options"); }
            }

            public static string EnableSound
            {
                get { return LanguageWrapper.Get("EnableSound", "Options"); }
            }

            public static string Graphics
            {
                get { return LanguageWrapper.Get("Graphics", "Options"); }
            }

            public static string HideMovePad
            {
                get { return LanguageWrapper.Get("HideMovePad", "Options"); }
            }

            public static string InvertYAxis
            {
                get { return LanguageWrapper.Get("InvertYAxis", "Options"); }
            }

            public static string HorizontalMovement
            {
                get { return LanguageWrapper.Get("HorizontalMovement", "Options"); }
            }

            /// <summary>
            /// The key AutoHideMyChunks has a capital H, while ChunkRent.AutohideMyChunks asks for
            /// a lower case h key in another sheet.
            /// </summary>
            public static string AutoHideMyChunks
            {
                get { return LanguageWrapper.Get("AutoHideMyChunks", "Options"); }
            }

            public static string EnableAutoHighlightChunks
            {
                get { return LanguageWrapper.Get("EnableAutoHighlightChunks", "Options"); }
            }

            /// <summary>
            /// The texture names (Classic, Medieval, Modern, Technology, Tron) are each their own
            /// key.
            /// </summary>
            public static string MedievalTexture
            {
                get { return LanguageWrapper.Get("MedievalTexture", "Options"); }
            }

            public static string Profile
            {
                get { return LanguageWrapper.Get("Profile", "Options"); }
            }

            public static string SplitControls
            {
                get { return LanguageWrapper.Get("SplitControls", "Options"); }
            }

            public static string TexturePack
            {
                get { return LanguageWrapper.Get("TexturePack", "Options"); }
            }

            public static string TutorialEnabled
            {
                get { return LanguageWrapper.Get("TutorialEnabled", "Options"); }
            }

            public static string Username
            {
                get { return LanguageWrapper.Get("Username", "Options"); }
            }

            public static string EnableNotifications
            {
                get { return LanguageWrapper.Get("EnableNotifications", "Options"); }
            }

            public static string EnableChat
            {
                get { return LanguageWrapper.Get("EnableChat", "Options"); }
            }

            /// <summary>
            /// Password and Email are labels here; the password change prompts below
            /// (ChangeAuthPassword through NewPasswordMessage) are separate entries in the same
            /// sheet.
            /// </summary>
            public static string Password
            {
                get { return LanguageWrapper.Get("Password", "Options"); }
            }

            public static string Email
            {
                get { return LanguageWrapper.Get("Email", "Options"); }
            }

            public static string EnableFPS
            {
                get { return LanguageWrapper.Get("EnableFPS", "Options"); }
            }

            public static string AverageFPSInterval
            {
                get { return LanguageWrapper.Get("AverageFPSInterval", "Options"); }
            }

            public static string ModernTexture
            {
                get { return LanguageWrapper.Get("ModernTexture", "Options"); }
            }

            public static string TechnologyTexture
            {
                get { return LanguageWrapper.Get("TechnologyTexture", "Options"); }
            }

            public static string TronTexture
            {
                get { return LanguageWrapper.Get("TronTexture", "Options"); }
            }

            public static string EnableThirdPersonCamera
            {
                get { return LanguageWrapper.Get("EnableThirdPersonCamera", "Options"); }
            }

            public static string Meters
            {
                get { return LanguageWrapper.Get("Meters", "Options"); }
            }

            public static string ThirdPersonCameraDistance
            {
                get { return LanguageWrapper.Get("ThirdPersonCameraDistance", "Options"); }
            }

            public static string RestoreDefaults
            {
                get { return LanguageWrapper.Get("RestoreDefaults", "Options"); }
            }

            public static string ChangeAuthPassword
            {
                get { return LanguageWrapper.Get("ChangeAuthPassword", "Options"); }
            }

            public static string CurrentPasswordLabel
            {
                get { return LanguageWrapper.Get("CurrentPasswordLabel", "Options"); }
            }

            public static string NewPasswordLabel
            {
                get { return LanguageWrapper.Get("NewPasswordLabel", "Options"); }
            }

            public static string CurrentPasswordMessage
            {
                get { return LanguageWrapper.Get("CurrentPasswordMessage", "Options"); }
            }

            public static string NewPasswordMessage
            {
                get { return LanguageWrapper.Get("NewPasswordMessage", "Options"); }
            }

            public static string EnableShadowProjector
            {
                get { return LanguageWrapper.Get("EnableShadowProjector", "Options"); }
            }

            public static string FirstPersonNotification
            {
                get { return LanguageWrapper.Get("FirstPersonNotification", "Options"); }
            }

            public static string ThirdPersonNotification
            {
                get { return LanguageWrapper.Get("ThirdPersonNotification", "Options"); }
            }

            /// <summary>
            /// The key is spelled exactly like the property, AgeLess6, unlike the other age labels
            /// below.
            /// </summary>
            public static string AgeLess6
            {
                get { return LanguageWrapper.Get("AgeLess6", "Options"); }
            }

            /// <summary>
            /// The property name uses To, but the key uses a hyphen: Age6To9 asks for Age6-9, and
            /// Age10To12 likewise asks for Age10-12.
            /// </summary>
            public static string Age6To9
            {
                get { return LanguageWrapper.Get("Age6-9", "Options"); }
            }

            public static string Age10To12
            {
                get { return LanguageWrapper.Get("Age10-12", "Options"); }
            }

            public static string Age13To17
            {
                get { return LanguageWrapper.Get("Age13-17", "Options"); }
            }

            public static string Age18To24
            {
                get { return LanguageWrapper.Get("Age18-24", "Options"); }
            }

            public static string Age25To34
            {
                get { return LanguageWrapper.Get("Age25-34", "Options"); }
            }

            /// <summary>
            /// The key is Age35more with a lower case m, so it differs from the property name in
            /// case as well as form.
            /// </summary>
            public static string Age35More
            {
                get { return LanguageWrapper.Get("Age35more", "Options"); }
            }
        }

        /// <summary>
        /// Fixed potion identifier strings, initialized once with the type and never looked up
        /// through LanguageWrapper. The Arrows region in Items repeats each of these values after
        /// ARROW_, except Water.
        /// </summary>
        public static class Potions
        {
            /// <summary>
            /// WATER is also Blocks.Water's value, so the string alone does not say whether a
            /// potion or a block is meant.
            /// </summary>
            public static string Water = "WATER";

            public static string Regeneration = "REGENERATION";

            public static string Swiftness = "SWIFTNESS";

            public static string FireResistance = "FIRERESISTANCE";

            public static string Poison = "POISON";

            public static string Healing = "HEALING";

            public static string NightVision = "NIGHTVISION";

            public static string Weakness = "WEAKNESS";

            /// <summary>
            /// The value must stay identical to the suffix of Items.ArrowStrength for the arrow
            /// values to keep following the Potions values.
            /// </summary>
            public static string Strength = "STRENGHT";

            public static string Slowness = "SLOWNESS";

            public static string Leaping = "LEAPING";

            public static string Harming = "HARMING";

            public static string WaterBreathing = "WATERBREATHING";

            public static string Invisibility = "INVISIBILITY";

            public static string Luck = "LUCK";

            public static string Awkward = "AWKWARD";

            public static string Thick = "THICK";

            public static string MundaneExtended = "MUNDANEEXTENDED";

            public static string Mundane = "MUNDANE";

            /// <summary>
            /// Upper case UNKNOWN, unlike the Unknown of Blocks and Items, so the two do not
            /// compare equal.
            /// </summary>
            public static string Unknown = "UNKNOWN";
        }

        /// <summary>
        /// Survival mode labels from the Survival sheet, each key spelled like its property.
        /// </summary>
        public static class Survival
        {
            public static string Armor
            {
                get { return LanguageWrapper.Get("Armor", "Survival"); }
            }

            /// <summary>
            /// Chest, PrivateChest and Furnace here are looked-up labels; the Blocks fields with
            /// the same names are fixed identifier strings.
            /// </summary>
            public static string Chest
            {
                get { return LanguageWrapper.Get("Chest", "Survival"); }
            }

            public static string PrivateChest
            {
                get { return LanguageWrapper.Get("PrivateChest", "Survival"); }
            }

            public static string Craft
            {
                get { return LanguageWrapper.Get("Craft", "Survival"); }
            }

            public static string StatusEffect
            {
                get { return LanguageWrapper.Get("StatusEffect", "Survival"); }
            }

            public static string Furnace
            {
                get { return LanguageWrapper.Get("Furnace", "Survival"); }
            }

            public static string HitPlayer
            {
                get { return LanguageWrapper.Get("HitPlayer", "Survival"); }
            }

            /// <summary>
            /// NegativeEffects, PositiveEffects, NoEffects and StatusEffect are four separate keys.
            /// </summary>
            public static string NegativeEffects
            {
                get { return LanguageWrapper.Get("NegativeEffects", "Survival"); }
            }

            public static string PositiveEffects
            {
                get { return LanguageWrapper.Get("PositiveEffects", "Survival"); }
            }

            public static string NoEffects
            {
                get { return LanguageWrapper.Get("NoEffects", "Survival"); }
            }
        }

        /// <summary>
        /// Tutorial texts. Goal keys add a Goal suffix to the property name, so Move asks for
        /// MoveGoal. The numbered craft goals put the digit after Goal, so Craft1 asks for
        /// CraftGoal1. The title is looked up in a different sheet from the rest.
        /// </summary>
        public static class Tutorial
        {
            /// <summary>
            /// Reads key Tutorial from the Messages sheet, not from the Tutorial sheet used by
            /// every other property in this class.
            /// </summary>
            public static string TutorialTitle {
                get { return LanguageWrapper.Get("Tutorial", "Messages"); }
            }

            public static string Move
            {
                get { return LanguageWrapper.Get("MoveGoal", "Tutorial"); }
            }

            public static string Jump
            {
                get { return LanguageWrapper.Get("JumpGoal", "Tutorial"); }
            }

            /// <summary>
            /// Craft1 through Craft4 ask for CraftGoal1 through CraftGoal4; a new step needs both
            /// the property and a key of that form.
            /// </summary>
            public static string Craft1
            {
                get { return LanguageWrapper.Get("CraftGoal1", "Tutorial"); }
            }

            public static string Finish
            {
                get { return LanguageWrapper.Get("FinishGoal", "Tutorial"); }
            }

            /// <summary>
            /// Windows.Skip asks for the same key in the Windows sheet.
            /// </summary>
            public static string Skip
            {
                get { return LanguageWrapper.Get("Skip", "Tutorial"); }
            }

            public static string Craft2
            {
                get { return LanguageWrapper.Get("CraftGoal2", "Tutorial"); }
            }

            public static string Craft3
            {
                get { return LanguageWrapper.Get("CraftGoal3", "Tutorial"); }
            }

            public static string Craft4
            {
                get { return LanguageWrapper.Get("CraftGoal4", "Tutorial"); }
            }

            public static string Dig
            {
                get { return LanguageWrapper.Get("DigGoal", "Tutorial"); }
            }

            public static string GoalComplete
            {
                get { return LanguageWrapper.Get("GoalComplete", "Tutorial"); }
            }

            /// <summary>
            /// MainMenu.HelloUsername asks for the same key in the MainMenu sheet.
            /// </summary>
            public static string Greetings
            {
                get { return LanguageWrapper.Get("Greetings", "Tutorial"); }
            }

            public static string Look
            {
                get { return LanguageWrapper.Get("LookGoal", "Tutorial"); }
            }

            public static string Mine
            {
                get { return LanguageWrapper.Get("MineGoal", "Tutorial"); }
            }

            public static string Put
            {
                get { return LanguageWrapper.Get("PutGoal", "Tutorial"); }
            }

            public static string SkipConfirmation
            {
                get { return LanguageWrapper.Get("SkipConfirmation", "Tutorial"); }
            }
        }

        /// <summary>
        /// Single player labels from the SinglePlayer sheet, each key spelled like its property.
        /// </summary>
        public static class SinglePlayer
        {
            public static string SelectWorld {
                get { return LanguageWrapper.Get("SelectWorld", "SinglePlayer"); }
            }

            /// <summary>
            /// OwnedRooms.Create asks for the same key in the OwnedRooms sheet.
            /// </summary>
            public static string Create
            {
                get { return LanguageWrapper.Get("Create", "SinglePlayer"); }
            }

            public static string UploadOnline {
                get { return LanguageWrapper.Get("UploadOnline", "SinglePlayer"); }
            }

            public static string NewWorld
            {
                get { return LanguageWrapper.Get("NewWorld", "SinglePlayer"); }
            }

            public static string EnterWorldName
            {
                get { return LanguageWrapper.Get("EnterWorldName", "SinglePlayer"); }
            }

            public static string DeleteWorld
            {
                get { return LanguageWrapper.Get("DeleteWorld", "SinglePlayer"); }
            }

            public static string OverwriteWorldConfirm
            {
                get { return LanguageWrapper.Get("OverwriteWorldConfirm", "SinglePlayer"); }
            }

            /// <summary>
            /// Normal and Peaceful are separate keys.
            /// </summary>
            public static string Normal
            {
                get { return LanguageWrapper.Get("Normal", "SinglePlayer"); }
            }

            public static string Peaceful
            {
                get { return LanguageWrapper.Get("Peaceful", "SinglePlayer"); }
            }
        }

        /// <summary>
        /// Button and dialog labels from the Windows sheet, each key spelled like its property.
        /// </summary>
        public static class Windows
        {
            public static string Back
            {
                get { return LanguageWrapper.Get("Back", "Windows"); }
            }

            public static string Cancel
            {
                get { return LanguageWrapper.Get("Cancel", "Windows"); }
            }

            public static string Ok
            {
                get { return LanguageWrapper.Get("Ok", "Windows"); }
            }

            public static string Post
            {
                get { return LanguageWrapper.Get("Post", "Windows"); }
            }

            public static string Close
            {
                get { return LanguageWrapper.Get("Close", "Windows"); }
            }

            public static string EditMail
            {
                get { return LanguageWrapper.Get("EditMail", "Windows"); }
            }

            public static string Review
            {
                get { return LanguageWrapper.Get("Review", "Windows"); }
            }

            public static string SendAgain
            {
                get { return LanguageWrapper.Get("SendAgain", "Windows"); }
            }

            public static string Retry
            {
                get { return LanguageWrapper.Get("Retry", "Windows"); }
            }

            public static string Recover
            {
                get { return LanguageWrapper.Get("Recover", "Windows"); }
            }

            /// <summary>
            /// MainMenu.Change asks for the same key in the MainMenu sheet.
            /// </summary>
            public static string Change
            {
                get { return LanguageWrapper.Get("Change", "Windows"); }
            }

            public static string Update
            {
                get { return LanguageWrapper.Get("Update", "Windows"); }
            }

            /// <summary>
            /// Common.Later asks for the same key in the Common sheet.
            /// </summary>
            public static string Later
            {
                get { return LanguageWrapper.Get("Later", "Windows"); }
            }

			public static string Male
			{
				get { return LanguageWrapper.Get("Male", "Windows"); }
			}

			public static string Female
			{
				get { return LanguageWrapper.Get("Female", "Windows"); }
			}

			public static string ViewMap
			{
				get { return LanguageWrapper.Get("ViewMap", "Windows"); }
			}

			public static string PlayCreative
			{
				get { return LanguageWrapper.Get("PlayCreative", "Windows"); }
			}

			public static string ContactSupport
			{
				get { return LanguageWrapper.Get("ContactSupport", "Windows"); }
			}

			/// <summary>
			/// Messages.Send asks for the same key in the Messages sheet.
			/// </summary>
			public static string Send
			{
				get { return LanguageWrapper.Get("Send", "Windows"); }
			}

            public static string RateNow {
                get { return LanguageWrapper.Get("RateNow", "Windows"); }
            }

            public static string AskMeLater {
                get { return LanguageWrapper.Get("AskMeLater", "Windows"); }
            }

            /// <summary>
            /// Tutorial.Skip asks for the same key in the Tutorial sheet.
            /// </summary>
            public static string Skip {
                get { return LanguageWrapper.Get("Skip", "Windows"); }
            }
        }

        /// <summary>
        /// Store labels from the Store sheet. Keys match their property names except Name and
        /// TwitterFollow. The eight reward properties from RewardedVideo to GooglePlusFollow are
        /// the ones GetResourceByRewardStoreItemType returns.
        /// </summary>
        public static class Store
        {
            public static string FreeCoins
            {
                get { return LanguageWrapper.Get("FreeCoins", "Store"); }
            }

            /// <summary>
            /// Common.Coins and Messages.Coins ask for the same key in their own sheets.
            /// </summary>
            public static string Coins
            {
                get { return LanguageWrapper.Get("Coins", "Store"); }
            }

            public static string RemoveAds
            {
                get { return LanguageWrapper.Get("RemoveAds", "Store"); }
            }

            public static string Buy
            {
                get { return LanguageWrapper.Get("Buy", "Store"); }
            }

            public static string HowToGetBonus
            {
                get { return LanguageWrapper.Get("HowToGetBonus", "Store"); }
            }

            public static string LoginViaFacebook
            {
                get { return LanguageWrapper.Get("LoginViaFacebook", "Store"); }
            }

            public static string BuyCoins
            {
                get { return LanguageWrapper.Get("BuyCoins", "Store"); }
            }

            /// <summary>
            /// ActionErrors.InsufficientFunds asks for the same key in the ActionErrors sheet.
            /// </summary>
            public static string InsufficientFunds
            {
                get { return LanguageWrapper.Get("InsufficientFunds", "Store"); }
            }

            /// <summary>
            /// The property is Name but the key is Store, which matches the sheet name.
            /// </summary>
            public static string Name
            {
                get { return LanguageWrapper.Get("Store", "Store"); }
            }

            public static string BuySkinPack
            {
                get { return LanguageWrapper.Get("BuySkinPack", "Store"); }
            }

            public static string BonusAmount
            {
                get { return LanguageWrapper.Get("BonusAmount", "Store"); }
            }

            public static string RemoveAdsMessage
            {
                get { return LanguageWrapper.Get("RemoveAdsMessage", "Store"); }
            }

            public static string SkinPack
            {
                get { return LanguageWrapper.Get("SkinPack", "Store"); }
            }

            public static string NotEnoughInventorySpace
            {
                get { return LanguageWrapper.Get("NotEnoughInventorySpace", "Store"); }
            }

            public static string SaveAmount
            {
                get { return LanguageWrapper.Get("SaveAmount", "Store"); }
            }

            public static string GetCoins
            {
                get { return LanguageWrapper.Get("GetCoins", "Store"); }
            }

            /// <summary>
            /// This property and the seven after it are the ones the reward type switch at the top
            /// of LangResources reads; renaming one requires changing that switch.
            /// </summary>
            public static string RewardedVideo
            {
                get { return LanguageWrapper.Get("RewardedVideo", "Store"); }
            }

            public static string TwitterPost
            {
                get { return LanguageWrapper.Get("TwitterPost", "Store"); }
            }

            /// <summary>
            /// The property is TwitterFollow but the key is FollowTwitter, so a search of the sheet
            /// by the property name does not find it.
            /// </summary>
            public static string TwitterFollow
            {
                get { return LanguageWrapper.Get("FollowTwitter", "Store"); }
            }

            public static string FacebookPost
            {
                get { return LanguageWrapper.Get("FacebookPost", "Store"); }
            }

            public static string FacebookLike
            {
                get { return LanguageWrapper.Get("FacebookLike", "Store"); }
            }

            public static string YoutubeSubscribe
            {
                get { return LanguageWrapper.Get("YoutubeSubscribe", "Store"); }
            }

            public static string CommunitySiteVisit
            {
                get { return LanguageWrapper.Get("CommunitySiteVisit", "Store"); }
            }

            public static string GooglePlusFollow
            {
                get { return LanguageWrapper.Get("GooglePlusFollow", "Store"); }
            }

            public static string Reward
            {
                get { return LanguageWrapper.Get("Reward", "Store"); }
            }

            public static string RewardSucceeded
            {
                get { return LanguageWrapper.Get("RewardSucceeded", "Store"); }
            }

            public static string DuplicateReward
            {
                get { return LanguageWrapper.Get("DuplicateReward", "Store"); }
            }

            /// <summary>
            /// FacebookPostText and TwitterPostText are separate keys from FacebookPost and
            /// TwitterPost.
            /// </summary>
            public static string FacebookPostText
            {
                get { return LanguageWrapper.Get("FacebookPostText", "Store"); }
            }

            public static string TwitterPostText
            {
                get { return LanguageWrapper.Get("TwitterPostText", "Store"); }
            }
        }

        /// <summary>
        /// A single label, looked up as Default in the Skins sheet.
        /// </summary>
        public static class Skins{
            public static string Default{
                get{ return LanguageWrapper.Get("Default", "Skins");}
            }
        }
        
        /// <summary>
        /// Parental control texts from the ParentalControl sheet. Keys match their property names
        /// except Name and WrongPasswordPLNT5737.
        /// </summary>
        public static class ParentalControl {
            /// <summary>
            /// The property is Name but the key is ParentalControl, which matches the sheet name.
            /// </summary>
            public static string Name {
                get { return LanguageWrapper.Get("ParentalControl", "ParentalControl"); }
            }

            /// <summary>
            /// MainMenu has properties with this key and the three that follow, looked up in its
            /// own sheet, so the two sets of entries are separate.
            /// </summary>
            public static string EnterEmailLabel {
                get { return LanguageWrapper.Get("EnterEmailLabel", "ParentalControl"); }
            }

            public static string EnterEmailMessage {
                get { return LanguageWrapper.Get("EnterEmailMessage", "ParentalControl"); }
            }

            public static string EnterPasswordLabel {
                get { return LanguageWrapper.Get("EnterPasswordLabel", "ParentalControl"); }
            }

            public static string EnterPasswordMessage {
                get { return LanguageWrapper.Get("EnterPasswordMessage", "ParentalControl"); }
            }

            public static string ConfirmPasswordLabel {
                get { return LanguageWrapper.Get("ConfirmPasswordLabel", "ParentalControl"); }
            }

            public static string ConfirmPasswordMessage {
                get { return LanguageWrapper.Get("ConfirmPasswordMessage", "ParentalControl"); }
            }

            public static string ResetPasswordEmailSubject {
                get { return LanguageWrapper.Get("ResetPasswordEmailSubject", "ParentalControl"); }
            }

            public static string EmailBody {
                get { return LanguageWrapper.Get("EmailBody", "ParentalControl"); }
            }

            public static string WrongPassword {
                get { return LanguageWrapper.Get("WrongPassword", "ParentalControl"); }
            }

            /// <summary>
            /// The key string is spelled WrongPasswrodPLNT5737, with letters in a different order
            /// from the property name, so a search for the property name does not find its entry.
            /// </summary>
            public static string WrongPasswordPLNT5737 {
                get { return LanguageWrapper.Get("WrongPasswrodPLNT5737", "ParentalControl"); }
            }

            public static string PasswordSent {
                get { return LanguageWrapper.Get("PasswordSent", "ParentalControl"); }
            }

            public static string EnterYourPassword {
                get { return LanguageWrapper.Get("EnterYourPassword", "ParentalControl"); }
            }
            public static string EnterNewPassword {
                get { return LanguageWrapper.Get("EnterNewPassword", "ParentalControl"); }
            }

            public static string EnterNewEmail {
                get { return LanguageWrapper.Get("EnterNewEmail", "ParentalControl"); }
            }

            public static string PasswordIsShort {
                get { return LanguageWrapper.Get("PasswordIsShort", "ParentalControl"); }
            }

            public static string WrongEmailFormat {
                get { return LanguageWrapper.Get("WrongEmailFormat", "ParentalControl"); }
            }

            public static string ConfirmationCodeSent {
                get { return LanguageWrapper.Get("ConfirmationCodeSent", "ParentalControl"); }
            }

            public static string ResendConfirmationCode {
                get { return LanguageWrapper.Get("ResendConfirmationCode", "ParentalControl"); }
            }

            public static string EnterConfirmationCode {
                get { return LanguageWrapper.Get("EnterConfirmationCode", "ParentalControl"); }
            }

            public static string ConfirmationCodeIsInvalid {
                get { return LanguageWrapper.Get("ConfirmationCodeIsInvalid", "ParentalControl"); }
            }

            public static string ConfirmYourEmail {
                get { return LanguageWrapper.Get("ConfirmYourEmail", "ParentalControl"); }
            }

            public static string ConfirmationCode {
                get { return LanguageWrapper.Get("ConfirmationCode", "ParentalControl"); }
            }

            public static string PasswordRecoveryEmailEmpty {
                get { return LanguageWrapper.Get("PasswordRecoveryEmailEmpty", "ParentalControl"); }
            }

            /// <summary>
            /// ActionErrors.PasswordsMismatch asks for the same key in the ActionErrors sheet.
            /// </summary>
            public static string PasswordsMismatch {
                get { return LanguageWrapper.Get("PasswordsMismatch", "ParentalControl"); }
            }

            public static string SendEmailFailed {
                get { return LanguageWrapper.Get("SendEmailFailed", "ParentalControl"); }
            }
        }

        /// <summary>
        /// Room management labels from the OwnedRooms sheet, each key spelled like its property.
        /// </summary>
        public static class OwnedRooms {
            public static string AccessType {
                get { return LanguageWrapper.Get("AccessType", "OwnedRooms"); }
            }

            public static string All {
                get { return LanguageWrapper.Get("All", "OwnedRooms"); }
            }

            /// <summary>
            /// SinglePlayer.Create asks for the same key in the SinglePlayer sheet.
            /// </summary>
            public static string Create {
                get { return LanguageWrapper.Get("Create", "OwnedRooms"); }
            }

            public static string DeleteRoom {
                get { return LanguageWrapper.Get("DeleteRoom", "OwnedRooms"); }
            }

            public static string Entries {
                get { return LanguageWrapper.Get("Entries", "OwnedRooms"); }
            }

            /// <summary>
            /// Expire is its own key, separate from ChunkRent.Expired and ChunkRent.Expiring.
            /// </summary>
            public static string Expire {
                get { return LanguageWrapper.Get("Expire", "OwnedRooms"); }
            }

            public static string FriendsAccess {
                get { return LanguageWrapper.Get("FriendsAccess", "OwnedRooms"); }
            }

            /// <summary>
            /// Friendship.FriendsFilter asks for the same key in the Friendship sheet.
            /// </summary>
            public static string FriendsFilter {
                get { return LanguageWrapper.Get("FriendsFilter", "OwnedRooms"); }
            }

            /// <summary>
            /// Likes and Like are separate keys, so the plural and singular forms can be worded
            /// independently.
            /// </summary>
            public static string Likes {
                get { return LanguageWrapper.Get("Likes", "OwnedRooms"); }
            }

            public static string Like {
                get { return LanguageWrapper.Get("Like", "OwnedRooms"); }
            }

            public static string MapType {
                get { return LanguageWrapper.Get("MapType", "OwnedRooms"); }
            }

            public static string Modify {
                get { return LanguageWrapper.Get("Modify", "OwnedRooms"); }
            }

            public static string MyMaps {
                get { return LanguageWrapper.Get("MyMaps", "OwnedRooms"); }
            }

            /// <summary>
            /// Common.Name and OnlineHelp.Name ask for the same key in their own sheets.
            /// </summary>
            public static string Name {
                get { return LanguageWrapper.Get("Name", "OwnedRooms"); }
            }

            public static string Newest {
                get { return LanguageWrapper.Get("Newest", "OwnedRooms"); }
            }

            public static string PrivateAccess {
                get { return LanguageWrapper.Get("PrivateAccess", "OwnedRooms"); }
            }

            public static string Save {
                get { return LanguageWrapper.Get("Save", "OwnedRooms"); }
            }

            /// <summary>
            /// TopByLikes, TopByOnline and Newest are separate label keys.
            /// </summary>
            public static string TopByLikes {
                get { return LanguageWrapper.Get("TopByLikes", "OwnedRooms"); }
            }

            public static string TopByOnline {
                get { return LanguageWrapper.Get("TopByOnline", "OwnedRooms"); }
            }

            public static string Type {
                get { return LanguageWrapper.Get("Type", "OwnedRooms"); }
            }
        }
    }
}
