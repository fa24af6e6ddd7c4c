/*
 * Outcomes of the rent chunk window: closing it, or teleporting to the chunk.
 */
namespace Planet.Enums.View
{
    public enum RentChunkWindowActionType
    {
        Close,
        TeleportToChunk
    }
}
