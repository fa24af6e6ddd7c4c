/*
 * Loads and saves map chunks by coordinates, reports the map size, and raises events while
 * entities are saved to or loaded from NBT.
 */
using LibNbt.Tags;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity;
using Planet.Service.Singleplayer;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Tools.FileProcessing
{
    public interface IChunkProcessor : IReleasable
    {
        /// <summary>
        /// Returns a Couple that pairs an indexed map of chunk contents by coordinate with a
        /// separate coordinate list.
        /// </summary>
        Couple<IndexedDictionary<Vector2i, IChunkContent>, List<Vector2i>> LoadChunks(IList<Vector2i> coords);

        List<Vector2i> SaveChunks(List<SavedChunkData> chunks);
        
        /// <summary>
        /// Nullable return, so callers must handle a missing size.
        /// </summary>
        Vector2i? GetMapSize();
        
        event Action<Vector2i, List<NbtTag>> EntitySaving;

        event Action<ISingleplayerEntity, NbtCompound> EntityLoading;
    }
}
