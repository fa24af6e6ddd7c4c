/*
 * Names what raised a top notification, with None as the zero default.
 */
namespace Planet.Scripts.Enums.View
{
    public enum TopNotificationSource
    {
        None = 0,
        Friendship,
        ChunkRent,
        ModifyRentedChunkRestriction
    }
}
