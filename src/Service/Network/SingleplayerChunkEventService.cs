using System;
using System.Collections.Generic;
using Planet.Tools.Map;

namespace Planet.Service.Network
{
    /// <summary>
    /// Tells the singleplayer chunk provider which chunks the in-game server has data for.
    /// </summary>
    public class SingleplayerChunkEventService : ISingleplayerChunkEventService
    {
        public event Action<List<Vector2i>> ChunkDataEvent;

        public void ProcessChunkDataEvent(List<Vector2i> chunkList)
        {
            Action<List<Vector2i>> handler = ChunkDataEvent;
            if (handler != null)
            {
                handler(chunkList);
            }
        }
    }
}
