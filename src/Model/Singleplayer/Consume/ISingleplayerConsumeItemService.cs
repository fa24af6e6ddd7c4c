/*
 * Maps a consumed item's id and metadata to a nullable ItemKey, so callers must handle no result.
 */
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Consume
{
    public interface ISingleplayerConsumeItemService : IReleasable
    {
        ItemKey? GetConsumeChangeItem(int id, int metadata);
    }
}
