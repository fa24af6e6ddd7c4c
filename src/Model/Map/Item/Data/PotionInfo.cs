namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// What one potion metadata value shows: the localization key of its kind, a suffix for its
    /// strength or length, and the texture name after the item's prefix.
    /// </summary>
    public class PotionInfo
    {
        public PotionInfo(string potionType, string suffix, string potionTexture)
        {
            PotionType = potionType;
            Suffix = suffix;
            PotionTexture = potionTexture;
        }

        public string PotionType { get; private set; }

        public string Suffix { get; private set; }

        public string PotionTexture { get; private set; }
    }
}
