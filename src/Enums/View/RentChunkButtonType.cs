/*
 * Buttons of the chunk rent panel, for highlighting or hiding your own chunks, renting a chunk and
 * listing chunks.
 */
namespace Planet.Enums.View
{
    public enum RentChunkButtonType
    {
        HighlightMyChunks,
        HideHighlightingMyChunks,
        RentChunk,
        ChunkList,
        AutohideMyChunks
    }
}
