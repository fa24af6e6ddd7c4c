/*
 * Generic base that holds map entity views both by id and by chunklet position, with shared code
 * for clearing, lighting, render switching and moving views between chunklet buckets. Subclasses
 * supply Subscribe and Unsubscribe, which Initialize and Release call. Methods that add or remove
 * views change both dictionaries together, so a view's id and its bucket stay paired.
 * EntityRenderersEnabled starts false and decides whether visibility checks may enable views.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Controller.Entity;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.Service.Network;
using Planet.Tools.Map;
using Planet.View.Entity;
using Uniject;
using Uniject.Interface;

namespace Planet.Service.EntityPool
{
    public abstract class EntityPoolServiceBase<T> : TestableComponent, IEntityPoolServiceBase<T> where T : class, IMapEntityView
    {
        protected readonly IEntityFactory EntityFactory;
        protected IEnvironmentController EnvironmentController;
        protected readonly IProcessEventService ProcessEventService;

        /// <summary>
        /// Buckets keyed by chunklet position; each list holds the views whose position falls in
        /// that chunklet.
        /// </summary>
        protected Dictionary<Vector3i, List<T>> EntitiesInChunklets { get; set; }
        public Dictionary<long, T> EntitiesPool { get; protected set; }

        /// <summary>
        /// Set false by Initialize and changed only through EnableEntityRenderers.
        /// </summary>
        public bool EntityRenderersEnabled { get; private set; }

        protected abstract void Subscribe();
        protected abstract void Unsubscribe();

        protected EntityPoolServiceBase(TestableGameObject obj, IProcessEventService processEventService,
            IEnvironmentController environmentController, IEntityFactory entityFactory) : base(obj)
        {
            ProcessEventService = processEventService;
            EnvironmentController = environmentController;
            EntityFactory = entityFactory;

            EntitiesInChunklets = new Dictionary<Vector3i, List<T>>();
            EntitiesPool = new Dictionary<long, T>();
        }

        /// <summary>
        /// Matches buckets by the X and Z of their chunklet key, so every chunklet of the column is
        /// cleared whatever its Y. For example, for chunk (3, 5) the keys (3, 0, 5) and (3, 7, 5)
        /// are cleared and (3, 0, 6) is kept. Keys are copied to an array first, because removing
        /// entries while enumerating Keys would throw.
        /// </summary>
        public virtual void ClearChunkEntities(Vector2i chunkPosition)
        {
            Vector3i[] chunkConteinedEntities = EntitiesInChunklets.Keys.ToArray();

            for (int i = 0; i < chunkConteinedEntities.Length; i++)
            {
                if(chunkConteinedEntities[i].X == chunkPosition.X && chunkConteinedEntities[i].Z == chunkPosition.Z)
                {
                    foreach (T entity in EntitiesInChunklets[chunkConteinedEntities[i]])
                    {
                        EntitiesPool.Remove(entity.MapEntity.Id);
                        EntityFactory.Release((IReleasable) entity);
                    }

                    EntitiesInChunklets.Remove(chunkConteinedEntities[i]);
                }
            }
        }

        public virtual void ClearEntityPools()
        {
            foreach (T entityView in EntitiesPool.Values)
            {
                EntityFactory.Release((IReleasable) entityView);
            }

            EntitiesPool.Clear();
            EntitiesInChunklets.Clear();
        }

        /// <summary>
        /// Enabling lets each view decide through CheckVisibility instead of forcing it on;
        /// disabling forces every view off.
        /// </summary>
        public virtual void EnableEntityRenderers(bool enable)
        {
            EntityRenderersEnabled = enable;

            if(enable)
            {
                foreach (T entityView in EntitiesPool.Values)
                {
                    entityView.CheckVisibility();
                }
            }
            else
            {
                foreach (T entityView in EntitiesPool.Values)
                {
                    entityView.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Must run before events arrive; renderers stay off until EnableEntityRenderers(true).
        /// </summary>
        public virtual void Initialize()
        {
            EntityRenderersEnabled = false;

            Subscribe();
        }

        /// <summary>
        /// Null and destroyed views are skipped; each remaining view gets light from its own block,
        /// and a visibility check only while renderers are enabled.
        /// </summary>
        public virtual void UpdateEntityLight(Vector3i chunkletPosition)
        {
            if(EntitiesInChunklets.ContainsKey(chunkletPosition))
            {
                List<T> entities = EntitiesInChunklets[chunkletPosition];

                for (int i = 0; i < entities.Count; i++)
                {
                    if(ReferenceEquals(entities[i], null) || entities[i].IsDestroyed)
                        continue;

                    ChangeEntityLightLevel(entities[i], entities[i].MapEntity.Position3I);

                    if(EntityRenderersEnabled)
                        entities[i].CheckVisibility();
                }
            }
        }

        /// <summary>
        /// Unsubscribes before clearing, so no event handler can add views while the pools are
        /// being released. An empty list is returned.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            Unsubscribe();
            ClearEntityPools();
            EnvironmentController = null;
            return new List<IReleasable>();
        }

        /// <summary>
        /// Light is always updated, but the bucket moves only when the old bucket exists, holds the
        /// view, and differs from the new chunklet; in any other case the method returns after the
        /// light change.
        /// </summary>
        protected virtual void MapEntityOnPositionChanged(IMapEntityView entityView, Vector3i lastPosition)
        {
            var enemyView = (T) entityView;

            Vector3i oldChunklet = Chunklet.ToChunkletPosition(lastPosition);
            Vector3i newChunklet = Chunklet.ToChunkletPosition(entityView.MapEntity.Position3I);

            ChangeEntityLightLevel(entityView, entityView.MapEntity.Position3I);

            if(!EntitiesInChunklets.ContainsKey(oldChunklet))
                return;

            List<T> statesInChunklet = EntitiesInChunklets[oldChunklet];

            if(!statesInChunklet.Contains(enemyView))
                return;

            if(newChunklet == oldChunklet)
                return;

            if(EntityRenderersEnabled)
                entityView.CheckVisibility();

            statesInChunklet.Remove(enemyView);

            if(statesInChunklet.Count == 0)
                EntitiesInChunklets.Remove(oldChunklet);

            if(EntitiesInChunklets.ContainsKey(newChunklet))
                EntitiesInChunklets[newChunklet].Add(enemyView);
            else
                EntitiesInChunklets.Add(newChunklet, new List<T>(){enemyView});
        }

        /// <summary>
        /// включает или выключает рендер всех сущностей на выбранной чанклетной позиции | chunklet-based
        /// </summary>
        /// <param name="position">позиция в игровом мире</param>
        /// <param name="nearPlayer">находится ли чанклет рядом с игроком</param>
        public virtual void CheckVisibilityEntity(Vector3i position, bool nearPlayer)
        {
            // While renderers are disabled, requests to show entities near the player are ignored,
            // but requests to hide them still run.
            if(!EntityRenderersEnabled && nearPlayer)
                return;

            if(EntitiesInChunklets.ContainsKey(position))
            {
                List<T> entitiesInChunklet = EntitiesInChunklets[position];

                for (int i = 0; i < entitiesInChunklet.Count; i++)
                {
                    T entity = entitiesInChunklet[i];

                    if(ReferenceEquals(entity, null) || entity.IsDestroyed)
                        continue;

                    entity.Enabled = nearPlayer;
                }
            }
        }

        /// <summary>
        /// Refreshes every bucket; the per-chunklet overload only reads the dictionary, so
        /// enumerating it here is allowed.
        /// </summary>
        public virtual void UpdateEntityLight()
        {
            foreach (KeyValuePair<Vector3i, List<T>> states in EntitiesInChunklets)
            {
                UpdateEntityLight(states.Key);
            }
        }

        /// <summary>
        /// The view's color becomes the block light at the given position, as reported by
        /// EnvironmentController.
        /// </summary>
        protected virtual void ChangeEntityLightLevel(IMapEntityView mapEntityView, Vector3i position, bool forceChange = false)
        {
            if(!mapEntityView.IsInitialized)
                return;
            
            var color = EnvironmentController.GetBlockLight(position);
            mapEntityView.SetColor(color);
        }
    }
}
