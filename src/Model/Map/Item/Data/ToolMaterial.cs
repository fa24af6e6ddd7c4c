namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Fixed tool material presets; a preset is identified by reference. MiningLevel decides
    /// which ores a pickaxe harvests (Emerald, 3, is needed for obsidian).
    /// </summary>
    public class ToolMaterial
    {
        public static ToolMaterial Wood = new ToolMaterial(0, 59, 2f, 0);
        public static ToolMaterial Stone = new ToolMaterial(1, 131, 4f, 1);
        public static ToolMaterial Iron = new ToolMaterial(2, 250, 6f, 2);
        public static ToolMaterial Emerald = new ToolMaterial(3, 1561, 8f, 3);
        public static ToolMaterial Gold = new ToolMaterial(0, 32, 12f, 0);
        /// <summary>
        /// For tools that set their own durability, such as shears.
        /// </summary>
        public static ToolMaterial Custom = new ToolMaterial(0, 0, 1f, 0);

        private ToolMaterial(int miningLevel, short maxDurability, float efficiencyOnProperMaterial, int damageVsEntity)
        {
            MiningLevel = miningLevel;
            MaxDurability = maxDurability;
            EfficiencyOnProperMaterial = efficiencyOnProperMaterial;
            DamageVsEntity = damageVsEntity;
        }

        public int MiningLevel { get; private set; }

        public short MaxDurability { get; private set; }

        /// <summary>
        /// Dig speed factor on the blocks the tool is made for.
        /// </summary>
        public float EfficiencyOnProperMaterial { get; private set; }

        /// <summary>
        /// Added to the tool's base damage.
        /// </summary>
        public int DamageVsEntity { get; private set; }
    }
}
