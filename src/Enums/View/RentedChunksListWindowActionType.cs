/*
 * Actions reported by the rented chunks list window, from renewing or removing a rent to
 * teleporting and opening the store.
 */
namespace Planet.Enums.View
{
    public enum RentedChunksListWindowActionType
    {
        Close,
        RenewChunkRent,
        RentAllClicked,
        SetChunkTitle,
        TeleportToChunk,
        RemoveChunkRent,
        RentChunkClicked,
        GoToStore
    }
}
