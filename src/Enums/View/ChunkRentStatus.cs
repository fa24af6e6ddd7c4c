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
        BonusChunk,
        // The names the creative game uses: a chunk free to rent, and a spawn chunk, which is
        // marked Blank and tested as SpawnZone.
        Free = AvailableForRent,
        Blank = SpawnZone
    }
}
