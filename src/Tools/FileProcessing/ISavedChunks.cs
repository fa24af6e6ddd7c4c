/*
 * Loads chunk coordinates for a map type, adds changed chunks, then saves them. Load returns a
 * HashSet, so its coordinates are unique.
 */
using Planet.Enums;
using Planet.Tools.Map;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Tools.FileProcessing
{
    public interface ISavedChunks : IReleasable
    {
        HashSet<Vector2i> Load(SingleplayerMapType mapType);

        void Add(List<Vector2i> changedChunks);

        void Save();
    }
}
