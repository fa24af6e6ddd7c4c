namespace Planet.Enums.View
{
    /// <summary>
    /// Whether rented chunks are highlighted on the map.
    /// </summary>
    public enum RentedChunksHighlightStatus
    {
        HighlightHide,
        HighlightShow,
        // The names the creative game uses for the same two states.
        Disabled = HighlightHide,
        Highlight = HighlightShow
    }
}
