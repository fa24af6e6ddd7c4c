namespace Planet.Tools.NGUIExtensions
{
    /// <summary>
    /// The game's label: NGUI's label that can opt out of the font swap made when the interface
    /// language changes, keeping its own font and color.
    /// </summary>
    public class UILabelAdvanced : UILabel
    {
        /// <summary>
        /// Set on the prefab; a label takes the new font unless it is cleared.
        /// </summary>
        public bool SupportsFontChange = true;
    }
}
