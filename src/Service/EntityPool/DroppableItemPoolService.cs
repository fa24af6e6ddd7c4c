/*
 * Tracks item entities dropped on the map, storing each view both by entity id and in per-chunklet
 * lists taken from the base pool. Server update events are routed three ways: items with a
 * non-zero source entity are treated as thrown, known ids are moved, and unknown ids are added.
 * When an item's position changes, it is moved between chunklet lists. Every removal goes through
 * `RemoveReferencesToDroppableItem` before the view is released to the entity factory. Release
 * waits until the item finishes moving if it is still in motion. Ids the local player throws are
 * locked against pickup until a timer clears them on the main thread.
 */
using System.Timers;

namespace Planet.Service.EntityPool
{
    using Controller.Entity;
    using Controller.Environment;
    using Model.Atlas;
    using Model.Map.Block.Builder;
    using Model.Map.Item;
    using Network;
    using System;
    using System.Collections.Generic;
    using Tools;
    using Planet.Tools;
    using Planet.Tools.Map;
    using UnityEngine;
    using Planet.View.Entity;
    using Vector3 = UnityEngine.Vector3;
    using Model.Map;
    using Uniject;
    using Uniject.Impl;
    using Uniject.Interface;
    using Planet.Model.Options;
    using Planet.Controller;

    public class DroppableItemPoolService : MoveableEntityPoolService<IDroppableItemView>, IDroppableItemPoolService
    {
        public const string DroppableItemsHolderName = "Entities/DroppableItems";

        private readonly IAtlasResources _atlasResources;
        private readonly IItemBuilder _itemBuilder;
        private readonly IToolsService _toolsService;
        private readonly IOptions _options;
        private readonly IItemStackFactory _itemStackFactory;

        private readonly IPlayerController _playerController;
        private readonly IThreadController _threadController;

        public DroppableItemPoolService([Specify(Path = "Scripts")]TestableGameObject obj, IPlayerController playerController,
            IProcessEventService processEventService, IEnvironmentController environmentController, IEntityFactory entityFactory,
            IItemStackFactory itemStackFactory, IAtlasResources atlasResources, IItemBuilder itemBuilder, IToolsService toolsService, IThreadController threadController, IOptions options)
            : base(obj, processEventService, environmentController, entityFactory)
        {
            _playerController = playerController;
            _itemStackFactory = itemStackFactory;
            _itemBuilder = itemBuilder;
            _toolsService = toolsService;
            _threadController = threadController;
            _options = options;

            _atlasResources = atlasResources;

            // Created here so that the add and remove calls below never meet a null set.
            // `HashSet.Remove` on an id that is not present simply returns false.
            DropItemsLockedForPickUp = new HashSet<long>();
        }

        public HashSet<long> DropItemsLockedForPickUp { get; set; }

        public event Action DroppableItemAdded;

        public event Action<IDroppableItemView> DroppableItemPositionChanged;

        public Dictionary<Vector3i, List<IDroppableItemView>> DroppableItems
        {
            get { return EntitiesInChunklets; }
        }

        public Dictionary<long, IDroppableItemView> DroppableItemsPool
        {
            get { return EntitiesPool; }
        }

        public void CheckAnimationDroppableItems()
        {
            // A bound of extent 1 around the player's chunklet. Items in chunklets inside it
            // animate; all other items get `EnableAnimation(false)`.
            var playerChunklet = new Bounds3i(_playerController.Position3I.ToChunkletPosition(), 1);

            foreach (var chunkPair in EntitiesInChunklets)
            {
                var chunkPosition = chunkPair.Key;
                var shouldEnableAnimation = playerChunklet.Contains(chunkPosition);
                // Every listed item receives a call, so items that leave the bound are switched
                // off as well as new ones switched on.
                for (var pos = 0; pos < chunkPair.Value.Count; pos++)
                {
                    chunkPair.Value[pos].EnableAnimation(shouldEnableAnimation);
                }
            }
        }

        /// <summary>
        /// The interval is in milliseconds, so the default of 3000 unlocks the item after three
        /// seconds.
        /// </summary>
        public void DelayedUnlockItemPickup(long id, float dropItemUnlockInterval = 3000)
        {
            Timer timer = new Timer()
            {
                Interval = dropItemUnlockInterval
            };
            // `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, so the set is
            // changed only inside a task queued to the main thread. `AutoReset` keeps its default
            // of true, so the timer keeps firing until that task calls `Stop`.
            timer.Elapsed += (s, e) =>
            {
                _threadController.AddTaskToMainThread(() =>
                    {
                        DropItemsLockedForPickUp.Remove(id);
                        timer.Stop();
                    }
                );
            };
            timer.Start();
        }

        public override void MapEntityUpdated(protocol.pMapEntityUpdatedEvent @event)
        {
            // A non-zero source means the item was thrown. It goes to the thrown handler even if
            // the id is already pooled, because `AddDroppableItem` replaces an existing view.
            if (@event.source_entity_id != 0)
            {
                ProcessEventServiceOnMapEntityThrown(@event.entity.entity_id, @event.entity.position, @event.entity.item_entity, @event.entity, @event.source_entity_id);
            }
            else if (EntitiesPool.ContainsKey(@event.entity.entity_id))
            {
                OnMapEntityMoved(@event.entity.entity_id, @event.entity.position, @event.is_teleport, @event.entity.position.pitch, @event.entity.position.yaw);
            }
            else
            {
                AddDroppableItem(@event.entity.entity_id, @event.entity.position, @event.entity.item_entity, @event.entity);
            }
        }

        /// <summary>
        /// Requires the id to be pooled, since `RemoveReferencesToDroppableItem` indexes the
        /// dictionary and would throw otherwise. The view is unlinked at once, flies to half a unit
        /// above the player, and is released when that movement completes.
        /// </summary>
        public void PickUpItem(long id, Vector3 sourcePlayerPosition)
        {
            DropItemsLockedForPickUp.Remove(id);
            var item = RemoveReferencesToDroppableItem(id);
            item.MovementCompleted += OnMovementCompleted;
            item.MoveTo(sourcePlayerPosition + Vector3.up / 2, Obj.Transform.Rotation.eulerAngles);
        }

        /// <summary>
        /// Subscribed in `AddDroppableItem`. Light level and the public event are updated on every
        /// move, but the lists are touched only when the old chunklet holds this item and the
        /// chunklet has actually changed.
        /// </summary>
        private void DroppableItemViewOnPositionChanged(IMapEntityView entityView, Vector3i lastPosition)
        {
            ChangeEntityLightLevel(entityView, entityView.MapEntity.Position3I);

            var item = (IDroppableItemView)entityView;
            OnDroppableItemPositionChanged(item);

            var lastChunkletPosition = lastPosition.ToChunkletPosition();
            var chunkletPosition = item.DroppableItem.Position3I.ToChunkletPosition();

            if (!EntitiesInChunklets.ContainsKey(lastChunkletPosition))
            {
                return;
            }

            var chunklet = EntitiesInChunklets[lastChunkletPosition];
            if (!chunklet.Contains(item))
            {
                return;
            }

            if (chunkletPosition == lastChunkletPosition)
            {
                return;
            }

            // Visibility is rechecked only when the item crosses into another chunklet.
            if (EntityRenderersEnabled)
            {
                item.CheckVisibility();
            }
            chunklet.Remove(item);

            // Empty lists are removed so the dictionary contains only occupied chunklets.
            if (chunklet.Count == 0)
            {
                EntitiesInChunklets.Remove(lastChunkletPosition);
            }

            if (EntitiesInChunklets.ContainsKey(chunkletPosition))
            {
                EntitiesInChunklets[chunkletPosition].Add(item);
            }
            else
            {
                EntitiesInChunklets.Add(chunkletPosition, new List<IDroppableItemView> { item });
            }
        }

        protected void OnMovementCompleted(IEntityView entityView)
        {            
            // The view arrives typed as `IEntityView`, so it is cast to `IReleasable` for the
            // factory.
            EntityFactory.Release((IReleasable)entityView);
        }

        /// <summary>
        /// Unlike `ProcessEventServiceOnMapEntityRemoved`, this releases the view at once even if
        /// it is moving. It also throws for an id that is not pooled.
        /// </summary>
        public void RemoveEntity(long id)
        {
            DropItemsLockedForPickUp.Remove(id);
            var droppableItemView = RemoveReferencesToDroppableItem(id);
            EntityFactory.Release(droppableItemView);
        }

        public void AddDroppableItem(long id, protocol.pMapPosition pMapPosition, protocol.pItemEntity itemEntity, protocol.pMapEntity mapEntity)
        {
            // The new view is created and initialized before any existing entry is handled, so its
            // position decides which chunklet it joins.
            var dropTool = EntityFactory.CreateDroppableItem();
            dropTool.Initialize(id,
                _itemStackFactory.CreateItemStack(itemEntity.item_stack.item.type,
                                                    (byte)itemEntity.item_stack.size,
                                                    itemEntity.item_stack.item.metadata,
                                                    itemEntity.item_stack.item.rgb), 
                pMapPosition, _atlasResources, _itemBuilder, _toolsService.SetupProtocolSettings);
            dropTool.SetOptionsConditionForShadow(_options.EnableShadowProjector);

            // A repeated id first has its old view unlinked and released, or left to release after
            // its movement, so no stale view stays in a chunklet list.
            if (EntitiesPool.ContainsKey(id))
            {
                ProcessEventServiceOnMapEntityRemoved(id);
            }

            var chunkletPosition = dropTool.DroppableItem.Position3I.ToChunkletPosition();
            if (EntitiesInChunklets.ContainsKey(chunkletPosition))
            {
                EntitiesInChunklets[chunkletPosition].Add(dropTool);
            }
            else
            {
                EntitiesInChunklets.Add(chunkletPosition, new List<IDroppableItemView> { dropTool });
            }

            // The indexer overwrites any entry, so the pool keeps exactly one view per id.
            EntitiesPool[id] = dropTool;
            EntitiesPool[id].PositionChanged += DroppableItemViewOnPositionChanged;
           
            // Light level is set from the starting position because `PositionChanged` fires only
            // on later moves.
            ChangeEntityLightLevel(dropTool, dropTool.DroppableItem.Position3I);

            
            // Raised once on add so listeners see the initial position as well as later changes.
            OnDroppableItemPositionChanged(dropTool);

            if (EntityRenderersEnabled)
            {
                dropTool.CheckVisibility();
            }

            // Fired last, after the item is in both the pool and its chunklet list.
            if (DroppableItemAdded != null)
            {
                DroppableItemAdded();
            }
        }

        /// <summary>
        /// Ids that are not pooled are ignored. The item moves to the world position converted from
        /// the server position while keeping its current rotation, and then that server position is
        /// stored on the entity.
        /// </summary>
        protected override void OnMapEntityMoved(long id, protocol.pMapPosition pMapPosition, bool isInstant = false, float pitch = 0, float yaw = 0)
        {
            if (!EntitiesPool.ContainsKey(id))
            {
                return;
            }

            EntitiesPool[id].MoveTo(Chunk.ToWorldPosition(pMapPosition), EntitiesPool[id].MapEntity.Rotation, isInstant);
            EntitiesPool[id].MapEntity.SetServerPosition(pMapPosition);
        }

        protected override void ProcessEventServiceOnMapEntityRemoved(long id)
        {
            if (!EntitiesPool.ContainsKey(id))
            {
                return;
            }

            var droppableItemView = RemoveReferencesToDroppableItem(id);

            // A moving item has already left both maps here, but it returns to the factory only
            // when `MovementCompleted` fires.
            if (droppableItemView.IsMoving)
            {
                droppableItemView.MovementCompleted += OnMovementCompleted;
            }
            else
            {
                EntityFactory.Release(droppableItemView);
            }
        }

        private void ProcessEventServiceOnMapEntityThrown(long id, protocol.pMapPosition pMapPosition, protocol.pItemEntity itemEntity, protocol.pMapEntity mapEntity, long sourcePlayerId)
        {
            // Only the local player's own throws are locked, so other players' dropped items can
            // be picked up immediately.
            if (sourcePlayerId == _playerController.Id)
            {
                DropItemsLockedForPickUp.Add(id);
                DelayedUnlockItemPickup(id);
            }
            
            AddDroppableItem(id, pMapPosition, itemEntity, mapEntity);
        }

        private IDroppableItemView RemoveReferencesToDroppableItem(long id)
        {
            // Throws `KeyNotFoundException` for an unknown id, so callers check the pool first or
            // rely on the id being present.
            var droppableItemView = EntitiesPool[id];
            var chunkletPosition = droppableItemView.DroppableItem.Position3I.ToChunkletPosition();

            SLogger.Log(SLogger.LogComponents.Blocks, () => "EntityPoolService - Before RemoveReferencesToDroppableItem id: " + id + "; _droppableItemsPool.contains: " + EntitiesPool.ContainsKey(id) + "; _droppableItemsInChunklets.ContainsKey(chunkletPosition): " + EntitiesInChunklets.ContainsKey(chunkletPosition));
            EntitiesPool.Remove(id);
            List<IDroppableItemView> chunklet;
            // The chunklet is computed from the item's current position. If the item is not listed
            // there, every list is scanned and the item is removed from the first list that holds
            // it.
            if (EntitiesInChunklets.TryGetValue(chunkletPosition, out chunklet) && chunklet.Contains(droppableItemView))
            {
                chunklet.Remove(droppableItemView);
                if (chunklet.Count == 0)
                {
                    EntitiesInChunklets.Remove(chunkletPosition);
                }
            }
            else
            {
                foreach (var list in EntitiesInChunklets.Values)
                {
                    if (list.Remove(droppableItemView))
                    {
                        break;
                    }
                }
            }

            SLogger.Log(SLogger.LogComponents.Blocks, () => "EntityPoolService - Before RemoveReferencesToDroppableItem id: " + id + "; _droppableItemsPool.contains: " + EntitiesPool.ContainsKey(id) + "; _droppableItemsInChunklets.ContainsKey(chunkletPosition): " + EntitiesInChunklets.ContainsKey(chunkletPosition));

            return droppableItemView;
        }

        protected virtual void OnDroppableItemPositionChanged(IDroppableItemView obj)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // value, even if a subscriber detaches in between.
            var handler = DroppableItemPositionChanged;
            if (handler != null) handler(obj);
        }
    }
}
