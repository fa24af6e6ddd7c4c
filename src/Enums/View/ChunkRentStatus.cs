namespace Planet.Enums.View
{
    /// <summary>
    /// Rent state used for chunk display and actions.
    /// </summary>
    public enum ChunkRentStatus
    {
        AvailableForRent,
        RentedByCurrentPlayer,
        RentedByOtherPlayer,
        SpawnZone,
        NonRentable,
        BonusChunk
    }
}
