/*
 * A releasable server that collects changed chunk positions one at a time or as a list. It saves
 * changed chunks either for a given list or without one, and also refreshes, starts and stops its
 * services, and takes screenshots.
 */
using Planet.Tools.Map;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public interface ISingleplayerServer : IReleasable
    {
        void AddChangedChunk(Vector2i position);

        void AddChangedChunks(List<Vector2i> positions);

        void Refresh();
        
        void SaveChangedChunks(List<Vector2i> oldChunks);
        
        void SaveChangedChunks();

        void StartServices();
        
        void StopServices();

        void TakeScreenShot();
    }
}
