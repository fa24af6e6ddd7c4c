namespace Planet.Enums.View
{
    /// <summary>
    /// Whether rented chunks are highlighted on the map.
    /// </summary>
    public enum RentedChunksHighlightStatus
    {
        HighlightHide,
        HighlightShow
    }
}
