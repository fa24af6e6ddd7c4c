/*
 * Service told the position of each removed block it is handed.
 */
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Entity
{
    public interface ISingleplayerFallingBlocksService : IReleasable
    {
        void CheckRemovedBlock(Vector3i position);
    }
}
