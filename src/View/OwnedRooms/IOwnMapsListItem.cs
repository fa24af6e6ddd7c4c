namespace Planet.View.OwnedRooms
{
    /// <summary>
    /// Row of the list of the player's own maps.
    /// </summary>
    public interface IOwnMapsListItem : IOwnedRoomsListItem
    {
    }
}
