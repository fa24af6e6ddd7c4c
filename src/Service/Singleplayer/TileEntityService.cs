/*
 * Stores block entities grouped by chunk and connects the ones that tick to the game clock. Add
 * stores an entity; if it ticks, Add subscribes its Update to TimeController.Tick, and for
 * furnaces it also relays state changes through this service's own event. Remove and
 * RemoveFromChunk undo those subscriptions. Entities are created through the factory by type name,
 * from either a block id or an enum value. Release unsubscribes the tick updates, returns every
 * entity and the factory for releasing, and empties the service.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Tools;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public class TileEntityService : ITileEntityService
    {
        private readonly IToolsService _toolsService;
        private ISingleplayerTileEntityFactory _singleplayerTileEntityFactory;
        /// <summary>
        /// Each chunk's list is searched in a linear scan. Add does not check for an existing
        /// entity at the same position, and Get and Remove act on the first match in insertion
        /// order.
        /// </summary>
        private readonly Dictionary<Vector2i, List<ISingleplayerTileEntity>> _tileEntities
            = new Dictionary<Vector2i, List<ISingleplayerTileEntity>>();

        /// <summary>
        /// Block ids that own a block entity; 61 and 62 both give a furnace, and any id not listed
        /// gets none.
        /// </summary>
        private static readonly Dictionary<short, Enums.TileEntityType> TileEntityBlockList =
            new Dictionary<short, Enums.TileEntityType>
            {
                {61, Enums.TileEntityType.Furnace},
                {62, Enums.TileEntityType.Furnace},
                {54, Enums.TileEntityType.Chest},
                {117, Enums.TileEntityType.Brewing},
                {118, Enums.TileEntityType.Cauldron}
            };

        public TileEntityService(IToolsService toolsService, ISingleplayerTileEntityFactory singleplayerTileEntityFactory)
        {
            _toolsService = toolsService;
            _singleplayerTileEntityFactory = singleplayerTileEntityFactory;
        }

        /// <summary>
        /// Raised with the furnace whenever a furnace registered through Add reports a state
        /// change.
        /// </summary>
        public event Action<ISingleplayerFurnaceTileEntity> NotifyChangeStateTileEntity;

        public void Add(ISingleplayerTileEntity tileEntity, Vector2i chunkPos, Vector3i localPos)
        {
            // The position is set before storing, because Get and Remove match on BlockPosition.
            tileEntity.SetPosition(chunkPos, localPos);

            if (_tileEntities.ContainsKey(chunkPos))
                _tileEntities[chunkPos].Add(tileEntity);
            else
                _tileEntities.Add(chunkPos, new List<ISingleplayerTileEntity> { tileEntity });

            if (tileEntity.TicksUpdated)
            {
                // An entity with TicksUpdated must implement ITicksUpdatedTileEntity, and a
                // furnace must implement ISingleplayerFurnaceTileEntity; otherwise these casts
                // throw.
                _toolsService.TimeController.Tick += ((ITicksUpdatedTileEntity)tileEntity).Update;
                if (tileEntity.Type == pBlockEntityType.Furnace)
                    ((ISingleplayerFurnaceTileEntity)tileEntity).NotifyChangeStateTileEntity += OnNotifyChangeStateTileEntity;
            }
        }

        public ISingleplayerTileEntity CreateTileEntity(short id)
        {
            if (!TileEntityBlockList.ContainsKey(id))
                return null;
            var enumType = TileEntityBlockList[id];
            // The factory is keyed by the enum member's name, so id 117 becomes "Brewing".
            return _singleplayerTileEntityFactory.CreateTileEntity(enumType.ToString());
        }

        public ISingleplayerTileEntity CreateTileEntity(Enums.TileEntityType type)
        {
            // IsDefined rejects integers cast to the enum that match no named member, returning
            // null without calling the factory.
            return (!Enum.IsDefined(typeof(Enums.TileEntityType), type)) ? null : _singleplayerTileEntityFactory.CreateTileEntity(type.ToString());
        }

        public ISingleplayerTileEntity Get(Vector2i chunkPos, Vector3i localPos)
        {
            if (!_tileEntities.ContainsKey(chunkPos)) return null;
            var entities = _tileEntities[chunkPos];
            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                if (entity.BlockPosition.Equals(localPos)) return entity;
            }
            return null;
        }

        public List<ISingleplayerTileEntity> GetTileEntitiesByChunk(Vector2i chunkPosition)
        {
            // Returns the stored list itself, so a caller's changes to it affect the service;
            // returns null when the chunk has no entry.
            return _tileEntities.ContainsKey(chunkPosition) ? _tileEntities[chunkPosition] : null;
        }

        public void RemoveFromChunk(Vector2i chunkPos)
        {
            if (!_tileEntities.ContainsKey(chunkPos)) return;

            var entities = _tileEntities[chunkPos];
            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                if (!entity.TicksUpdated) continue;

                _toolsService.TimeController.Tick -= ((ITicksUpdatedTileEntity)entity).Update;
                if (entity.Type == pBlockEntityType.Furnace) 
                    ((ISingleplayerFurnaceTileEntity)entity).NotifyChangeStateTileEntity -= OnNotifyChangeStateTileEntity;
            }
            // The whole chunk entry is dropped, so a later Add for that chunk starts a new list.
            _tileEntities.Remove(chunkPos);
        }

        public void Remove(Vector2i chunkPos, Vector3i localPos)
        {
            if (!_tileEntities.ContainsKey(chunkPos)) return;

            var entities = _tileEntities[chunkPos];
            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];

                if (!entity.BlockPosition.Equals(localPos)) continue;

                if (entity.TicksUpdated)
                {
                    _toolsService.TimeController.Tick -= ((ITicksUpdatedTileEntity)entity).Update;
                    if (entity.Type == pBlockEntityType.Furnace)
                        ((ISingleplayerFurnaceTileEntity)entity).NotifyChangeStateTileEntity -= OnNotifyChangeStateTileEntity;
                }


                // Breaking right after the removal keeps the index loop from running over the
                // changed list.
                entities.Remove(entity);
                break;
            }

        }

        public IList<IReleasable> Release()
        {
            var releases = new List<IReleasable>();
            foreach (var chunk in _tileEntities)
            {
                for (var i = 0; i < chunk.Value.Count; i++)
                {
                    var entity = chunk.Value[i];
                    if (entity.TicksUpdated)
                        _toolsService.TimeController.Tick -= ((ITicksUpdatedTileEntity) entity).Update;

                    releases.Add((IReleasable) entity);
                }
            }
            // The factory is handed back for releasing and then set to null, so CreateTileEntity
            // cannot be used after Release.
            releases.Add((IReleasable) _singleplayerTileEntityFactory);

            // Clearing the event drops every outside subscriber.
            NotifyChangeStateTileEntity = null;
            _singleplayerTileEntityFactory = null;
            _tileEntities.Clear();
            return releases;
        }

        private void OnNotifyChangeStateTileEntity(ISingleplayerFurnaceTileEntity singleplayerFurnaceTileEntity)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot turn the call into a null invocation.
            var tmp = NotifyChangeStateTileEntity;
            if (tmp != null) tmp(singleplayerFurnaceTileEntity);
        }
    }
}
