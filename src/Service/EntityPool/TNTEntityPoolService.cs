/*
 * Tracks TNT item views both by entity id and by the chunklet that holds their block position, so
 * that callers can look them up either way. Server map-entity updates drive it: an update for a
 * known id is passed on as a move, and an update for an unknown id creates, indexes and lights a
 * new view. Removal undoes the same steps in reverse. It unhooks the position handler, drops the
 * view from both indexes and then hands it back to the entity factory.
 */
using System.Collections.Generic;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using Uniject;
using Uniject.Impl;

namespace Planet.Service.EntityPool
{
    public class TNTEntityPoolService : MoveableEntityPoolService<ITNTItemView>, ITNTEntityPoolService
    {
        public const string TNTItemsHolderName = "Entities/TNTs";
        public TNTEntityPoolService([Specify(Path = "Scripts")] TestableGameObject obj, IProcessEventService processEventService,
                                    IEnvironmentController environmentController, IEntityFactory entityFactory)
            : base(obj, processEventService, environmentController, entityFactory)
        {
        }

        /// <summary>
        /// Gives the base id-keyed pool under the TNT interface name.
        /// </summary>
        public Dictionary<long, ITNTItemView> TNTPool
        {
            get { return EntitiesPool; }
        }

        /// <summary>
        /// Gives the base chunklet-keyed index, where each key holds the TNT views currently listed
        /// in that chunklet.
        /// </summary>
        public Dictionary<Vector3i, List<ITNTItemView>> TNTs
        {
            get { return EntitiesInChunklets; }
        }

        /// <summary>
        /// Whether the id is already in the pool decides the path: a known id moves with the
        /// teleport flag and the pitch and yaw, while an unknown id is created, so a first update
        /// is what makes a TNT appear.
        /// </summary>
        public override void MapEntityUpdated(pMapEntityUpdatedEvent @event)
        {
            if (EntitiesPool.ContainsKey(@event.entity.entity_id))
            {
                OnMapEntityMoved(@event.entity.entity_id, @event.entity.position, @event.is_teleport,
                    @event.entity.position.pitch, @event.entity.position.yaw);
            }
            else
            {
                AddTnt(@event.entity.entity_id, @event.entity.position, @event.entity.item_entity, @event.entity);
            }
        }

        public void AddTnt(long id, pMapPosition mapPosition, pItemEntity itemEntity, pMapEntity mapEntity)
        {
            // When the factory yields null, the error is logged and nothing is registered, so the
            // id stays unknown and a later update tries to create it again.
            var tnt = EntityFactory.CreateTNTItem();
            if (tnt == null)
            {
                SLogger.LogError(SLogger.LogComponents.Mobs, "Unsupported map entity type: " + mapEntity.type);
                return;
            }
            tnt.Initialize(id, mapPosition, mapEntity);
            // The chunklet key is read from the view's MapEntity, so Initialize must run first to
            // give it a position.
            var pos = tnt.MapEntity.Position3I.ToChunkletPosition();

            if (EntitiesInChunklets.ContainsKey(pos))
                EntitiesInChunklets[pos].Add(tnt);
            else
                EntitiesInChunklets.Add(pos, new List<ITNTItemView> { tnt });

            EntitiesPool[id] = tnt;
            // The remove path unsubscribes this handler before releasing the view.
            EntitiesPool[id].PositionChanged += MapEntityOnPositionChanged;
            ChangeEntityLightLevel(tnt, tnt.MapEntity.Position3I, false);

            // Visibility is checked only while renderers are enabled.
            if (EntityRenderersEnabled)
                tnt.CheckVisibility();
        }

        protected override void ProcessEventServiceOnMapEntityRemoved(long id)
        {
            ITNTItemView entity;
            // An unknown id is ignored.
            if (!EntitiesPool.TryGetValue(id, out entity))
            {
                return;
            }

            entity.PositionChanged -= MapEntityOnPositionChanged;
            // The chunklet key is taken from the view's current position, before the view leaves
            // the pool.
            Vector3i pos = entity.MapEntity.Position3I.ToChunkletPosition();

            EntitiesPool.Remove(id);

            List<ITNTItemView> ents;
            // Fast path: the view is found in its current chunklet's list, and a list left empty
            // is dropped so the index keeps only occupied chunklets.
            if (EntitiesInChunklets.TryGetValue(pos, out ents) && ents.Contains((entity)))
            {
                ents.Remove(entity);

                if (ents.Count == 0)
                    EntitiesInChunklets.Remove(pos);
            }
            else
            {
                // The fallback scans every chunklet list and stops at the first list that removes
                // the view; a list emptied this way stays in the index.
                foreach (var item in EntitiesInChunklets.Values)
                {
                    if (item.Remove(entity))
                        break;
                }
            }

            // The view goes back to the factory only after it is unsubscribed and out of both
            // indexes.
            EntityFactory.Release(entity);
        }
    }
}
