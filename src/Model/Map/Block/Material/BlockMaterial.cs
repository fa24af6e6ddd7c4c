/*
 * Defines a fixed set of shared block materials. Each one is built once as a static field from the
 * private constructor's named flags, so new materials can only be added inside this class. Block
 * classes hand one of these to their base constructor; for example, WoodSlabBlock passes Wood and
 * WoolBlock passes Carpet. The chunk looks up a block's material through the block set and reads
 * BlocksMovement or IsLiquid to decide where rain and snow stop.
 */
namespace Planet.Model.Map.Block.Material
{
    /// <summary>
    /// What a block is made of, shared by every block of that kind; a material is identified by
    /// reference. Its flags say whether light passes (IsTransparent, which sets a block's light
    /// opacity to 0 instead of 15), whether it is a liquid, whether it stops movement and rain,
    /// whether a placed block may take its place, whether fire spreads to it and whether it drops
    /// anything when dug without the proper tool.
    /// </summary>
    public class BlockMaterial
    {
        /// <summary>
        /// Air and Unused carry identical flags but are distinct objects, so a reference comparison
        /// never treats one as the other.
        /// </summary>
        public static readonly BlockMaterial Air = new BlockMaterial(isTransparent: true, replaceable: true);
        public static readonly BlockMaterial Unused = new BlockMaterial(isTransparent: true, replaceable: true);
        public static readonly BlockMaterial Grass = new BlockMaterial(blocksMovement: true);
        public static readonly BlockMaterial Dirt = new BlockMaterial(blocksMovement: true);
        public static readonly BlockMaterial Wood = new BlockMaterial(blocksMovement: true, canBurn: true);
        public static readonly BlockMaterial Stone = new BlockMaterial(blocksMovement: true, requiresTool: true);
        public static readonly BlockMaterial Iron = new BlockMaterial(blocksMovement: true, requiresTool: true);
        public static readonly BlockMaterial Anvil = new BlockMaterial(isTransparent: true, blocksMovement: true, requiresTool: true);
        /// <summary>
        /// Water and Lava do not block movement, yet Chunk's precipitation height map still stops
        /// at them because IsLiquid is true; being replaceable, a placed block may take their
        /// place.
        /// </summary>
        public static readonly BlockMaterial Water = new BlockMaterial(isTransparent: true, isLiquid: true, replaceable: true);
        public static readonly BlockMaterial Lava = new BlockMaterial(isTransparent: true, isLiquid: true, replaceable: true);
        public static readonly BlockMaterial Leaves = new BlockMaterial(isTransparent: true, blocksMovement: true, canBurn: true);
        public static readonly BlockMaterial Plants = new BlockMaterial(isTransparent: true, canBurn: true);
        public static readonly BlockMaterial Vines = new BlockMaterial(isTransparent: true, replaceable: true, canBurn: true);
        public static readonly BlockMaterial Sponge = new BlockMaterial(blocksMovement: true);
        /// <summary>
        /// WoolBlock also uses Carpet but sets its own light opacity to 15 and clears its
        /// transparency in its constructor, so this flag is not the last word on a block's opacity.
        /// </summary>
        public static readonly BlockMaterial Carpet = new BlockMaterial(isTransparent: true, blocksMovement: true, canBurn: true);
        public static readonly BlockMaterial Fire = new BlockMaterial(isTransparent: true, replaceable: true);
        public static readonly BlockMaterial Sand = new BlockMaterial(blocksMovement: true);
        public static readonly BlockMaterial Circuits = new BlockMaterial(isTransparent: true);
        public static readonly BlockMaterial Glass = new BlockMaterial(isTransparent: true, blocksMovement: true);
        public static readonly BlockMaterial TNT = new BlockMaterial(blocksMovement: true, canBurn: true);
        public static readonly BlockMaterial Coral = new BlockMaterial(blocksMovement: true);
        public static readonly BlockMaterial Ice = new BlockMaterial(isTransparent: true, blocksMovement: true);
        /// <summary>
        /// Snow is both replaceable and tool-requiring: a placed block may overwrite it, while
        /// digging it by hand drops nothing.
        /// </summary>
        public static readonly BlockMaterial Snow = new BlockMaterial(isTransparent: true, replaceable: true, requiresTool: true);
        public static readonly BlockMaterial CraftedSnow = new BlockMaterial(blocksMovement: true, requiresTool: true);
        public static readonly BlockMaterial Cactus = new BlockMaterial(isTransparent: true, blocksMovement: true);
        public static readonly BlockMaterial Clay = new BlockMaterial(blocksMovement: true);
        public static readonly BlockMaterial Gourd = new BlockMaterial(blocksMovement: true);
        public static readonly BlockMaterial Portal = new BlockMaterial(isTransparent: true);
        public static readonly BlockMaterial Cake = new BlockMaterial(isTransparent: true, blocksMovement: true);
        public static readonly BlockMaterial Web = new BlockMaterial(isTransparent: true, requiresTool: true);
        public static readonly BlockMaterial Bed = new BlockMaterial(isTransparent: true, blocksMovement: true);
        public static readonly BlockMaterial BrewingStand = new BlockMaterial(isTransparent: true, blocksMovement: true);

        /// <summary>
        /// Every flag defaults to false, so each field names only the flags it turns on; Stone, for
        /// instance, sets blocksMovement and requiresTool and leaves the other four false.
        /// </summary>
        private BlockMaterial(bool isTransparent = false, bool isLiquid = false, bool blocksMovement = false,
            bool replaceable = false, bool canBurn = false, bool requiresTool = false)
        {
            IsTransparent = isTransparent;
            IsLiquid = isLiquid;
            BlocksMovement = blocksMovement;
            Replaceable = replaceable;
            CanBurn = canBurn;
            RequiresTool = requiresTool;
        }

        /// <summary>
        /// The setters are private and only the constructor assigns them, so a material's flags
        /// stay fixed while every block of that kind shares the instance.
        /// </summary>
        public bool IsTransparent { get; private set; }

        public bool IsLiquid { get; private set; }

        /// <summary>
        /// Together with IsLiquid, this decides whether a block stops precipitation in the chunk's
        /// precipitation height map.
        /// </summary>
        public bool BlocksMovement { get; private set; }

        public bool Replaceable { get; private set; }

        public bool CanBurn { get; private set; }

        /// <summary>
        /// False means any hand harvests the block; true means only an item whose CanHarvestBlock
        /// accepts it does.
        /// </summary>
        public bool RequiresTool { get; private set; }
    }
}
