/*
 * Declares storage of tile entities keyed by chunk position and local position. Single entries can
 * be added, fetched and removed, and all of a chunk's entries listed or removed. New entries are
 * created by short id or TileEntityType, and an event reports furnace state changes.
 */
using Planet.Model.Singleplayer.TileEntity;
using System.Collections.Generic;
using Uniject.Interface;
using Planet.Tools.Map;
using System;
using Planet.Enums;

namespace Planet.Service.Singleplayer 
{
    public interface ITileEntityService : IReleasable
    {
        event Action<ISingleplayerFurnaceTileEntity> NotifyChangeStateTileEntity;

        void Add(ISingleplayerTileEntity tileEntity, Vector2i chunkPos, Vector3i localPos);

        ISingleplayerTileEntity CreateTileEntity(short id);

        ISingleplayerTileEntity CreateTileEntity(TileEntityType type);

        ISingleplayerTileEntity Get(Vector2i chunkPos, Vector3i localPos);

        List<ISingleplayerTileEntity> GetTileEntitiesByChunk(Vector2i chunkPosition);

        void Remove(Vector2i chunkPos, Vector3i localPos);

        void RemoveFromChunk(Vector2i chunkPos);
    }
}
