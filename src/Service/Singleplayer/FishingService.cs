/*
 * Runs single-player fishing. Each rod use either casts a hook or ends the current one: an empty
 * reel-in, a break-off when the hook is stuck out of water, or a catch during a bite. Once the
 * hook touches water, timers alternate between a random wait and a short bite window. Each change
 * runs on the main thread and is broadcast as a map entity update. The shared hook and timer
 * fields are torn down by RemoveFishingHook, which also runs on player death or respawn, a hotbar
 * change, walking too far and a broken rod. A catch becomes a dropped item flung at the player,
 * and a per-tick check steers it until it slows.
 */
namespace Planet.Service.Singleplayer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Timers;

    using protocol;

    using Planet.Controller;
    using Planet.Controller.Environment;

    using Planet.Enums;
    using Planet.Enums.Thread;

    using Planet.Model.Map;
    using Planet.Model.Map.Item;

    using Planet.Model.Singleplayer.Entity;
    using Planet.Model.Singleplayer.Entity.Player;

    using Planet.Service.Network;
    using Planet.Service.Singleplayer.Physics;
    using Planet.Service.Tools;

    using Planet.Tools;
    using Planet.Tools.Extensions;
    using Planet.Tools.Map;

    using UnityEngine;

    using Uniject.Interface;

    public class FishingService : IFishingService
    {
        /// <summary>
        /// Bounds in seconds for the wait before a bite. They are passed as ints to
        /// UnityEngine.Random.Range, whose int form excludes the maximum, so the base wait is 5 to
        /// 44 seconds.
        /// </summary>
        private const int MinBiteWaitTime = 5;
        private const int MaxBiteWaitTime = 45;

        /// <summary>
        /// Seconds a bite stays active before SetBite(false) restarts the wait; a rod use only
        /// lands a catch inside this window.
        /// </summary>
        private const int BiteDuration = 4;

        /// <summary>
        /// Greatest player-to-hook distance in world units; OnPlayerPositionChanged removes the
        /// hook beyond it.
        /// </summary>
        private const int MaxFishingHookDistance = 33;

        /// <summary>
        /// Speed of a caught item flung toward the player. The near-player speed below is under the
        /// 0.6 cutoff that ends tracking in CheckItemPlayerCollision.
        /// </summary>
        private const float ItemVelocity = 2.5f;
        private const float ItemNearPlayerVelocity = 0.5f;

        /// <summary>
        /// Item ids from which Tools.GetRandomItem picks the treasure category in GetRandomItem.
        /// </summary>
        private readonly short[] _treasure = { 261, 346, 111 };

        /// <summary>
        /// Junk item ids paired with weights for Tools.GetIndexByWeight. The weights sum to 98.4:
        /// 346 has 2.4, 280 and 287 have 6 each, and the rest have 12.
        /// </summary>
        private readonly KeyValuePair<short, float>[] _junk =
        {
            new KeyValuePair<short, float>(281, 12f),
            new KeyValuePair<short, float>(346, 2.4f),
            new KeyValuePair<short, float>(334, 12f),
            new KeyValuePair<short, float>(301, 12f),
            new KeyValuePair<short, float>(367, 12f),
            new KeyValuePair<short, float>(280, 6f),
            new KeyValuePair<short, float>(287, 6f),
            new KeyValuePair<short, float>(374, 12f),
            new KeyValuePair<short, float>(352, 12f),
            new KeyValuePair<short, float>(131, 12f)
        };

        private readonly ISingleplayerPlayerHolder _singleplayerPlayerHolder;
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly IItemStackFactory _itemStackFactory;
        private readonly IToolsService _toolsService;
        private readonly IProcessEventService _processEventService;
        private readonly IThreadController _threadController;
        private readonly IMap _map;
        private readonly IWeatherController _weatherController;
        
        /// <summary>
        /// Taken from the holder on the first cast and reused afterwards.
        /// </summary>
        private ISurvivalSingleplayerPlayer _singleplayerPlayer;
        private IFishingHook _fishingHookEntity;
        /// <summary>
        /// Dropped catch still being steered toward the player; null once it slows down.
        /// </summary>
        private ISingleplayerDroppableItem _catchItem;
        /// <summary>
        /// The single pending wait or bite step; creating a new one or removing the hook disposes
        /// it.
        /// </summary>
        private Timer _timer;

        public FishingService(IEntityPhysicsService entityPhysicsService,
            ISingleplayerPlayerHolder singleplayerPlayerHolder,
            IItemStackFactory itemStackFactory,
            IToolsService toolsService,
            IProcessEventService processEventService,
            IThreadController threadController,
            IMap map,
            IWeatherController weatherController)
        {
            _entityPhysicsService = entityPhysicsService;
            _itemStackFactory = itemStackFactory;
            _toolsService = toolsService;
            _processEventService = processEventService;
            _threadController = threadController;
            _map = map;
            _weatherController = weatherController;
            _singleplayerPlayerHolder = singleplayerPlayerHolder;
        }

        /// <summary>
        /// Branch order matters. A hook stuck on a non-water surface costs 2 durability, and a
        /// biting hook lands a catch. Anything else, including a hook still flying or waiting in
        /// water, is reeled in with nothing.
        /// </summary>
        public void UpdateFishingRodState(Vector3 position, Vector3 velocity, Vector2 rotation)
        {
            if (_fishingHookEntity == null)
            {
                CastFishingHook(position, velocity, rotation);
            }
            else if (_fishingHookEntity.MovingProjectileEntityComponent.IsStuck && !_fishingHookEntity.IsInWater)
            {
                DamageFishingRod(2);
                RemoveFishingHook();
            }
            else if (_fishingHookEntity.IsBite)
            {
                CatchItem();
            }
            else
            {
                RemoveFishingHook();
            }
        }

        private void CastFishingHook(Vector3 position, Vector3 velocity, Vector2 rotation)
        {
            _singleplayerPlayer = _singleplayerPlayer ?? (ISurvivalSingleplayerPlayer)_singleplayerPlayerHolder.Player;
            _fishingHookEntity =
                _entityPhysicsService.CreateThrowingEntity(EntityType.FishingHook,
                    position,
                    velocity,
                    rotation.y,
                    rotation.x,
                    _singleplayerPlayer.Id) as IFishingHook;

            // These subscriptions stay until RemoveFishingHook detaches them; the bite wait starts
            // only when the hook touches water.
            _fishingHookEntity.WaterTouched += StartBiteWaiting;
            _singleplayerPlayer.TransformChanged += OnPlayerPositionChanged;
            _singleplayerPlayer.SingleplayerInventory.InventoryController.HotbarChanged += OnHotbarChanged;
            _singleplayerPlayer.DamagePlayer += OnPlayerDamaged;
            _singleplayerPlayer.Respawned += RemoveFishingHook;
        }

        private void StartBiteWaiting()
        {
            if (_fishingHookEntity == null)
            {
                return;
            }

            // Unsubscribing stops later water touches from restarting the wait; every following
            // wait comes from SetBite(false).
            _fishingHookEntity.WaterTouched -= StartBiteWaiting;
            var timerValue = GetWaitTime();
            CreateTimer(() => SetBite(true), timerValue);
        }

        private void SetBite(bool active)
        {
            if (_fishingHookEntity == null)
            {
                return;
            }

            // True schedules its own end after BiteDuration; false goes straight into a fresh
            // wait, so waiting and biting alternate until the hook is removed.
            if (active)
            {
                CreateTimer(() => SetBite(false), BiteDuration);
            }
            else
            {
                StartBiteWaiting();
            }

            _fishingHookEntity.IsBite = active;

            // The update carries the bite state in metadata (1 biting, 0 not) and the hook
            // position made local to its chunk.
            var position = Chunk.ToLocalPosition(_fishingHookEntity.ChunkPosition, _fishingHookEntity.Position);
            var evt = EventServiceFactory.CreateMapEntityUpdatedEvent(_fishingHookEntity.Id, 
                _fishingHookEntity.EntityType.ToPType(), 
                _fishingHookEntity.ChunkPosition, 
                position, 
                0,
                0,
                false);
            EventServiceFactory.SpecifyProjectileEntity(evt, _fishingHookEntity);
            evt.entity.metadata = active ? 1 : 0;
            _processEventService.ProcessMapEntityUpdatedEvent(evt);
        }

        private float GetWaitTime()
        {
            float time = UnityEngine.Random.Range(MinBiteWaitTime, MaxBiteWaitTime);

            // No sky light on the block above the hook doubles the wait. Heavy rain or thunder
            // then scales it by 0.8, so a roll of 20 in a covered spot during thunder gives 32
            // seconds.
            if (_map.GetBlockData(_fishingHookEntity.Position3I + Vector3i.Up).SkyLight == 0)
            {
                time *= 2;
            }

            var weather = _weatherController.CurrentWeatherState;
            if (weather == pWeatherState.HeavyRainning || weather == pWeatherState.Thunder)
            {
                time *= 0.8f;
            }

            return time;
        }

        private void CreateTimer(Action action, float seconds)
        {
            // Disposing the previous timer keeps at most one pending step.
            if (_timer != null)
            {
                _timer.Dispose();
            }

            _timer = new Timer(seconds * 1000);
            // Elapsed fires on a thread-pool thread, so the action is queued to the main thread
            // before it touches entities.
            _timer.Elapsed += (s, a) => _threadController.AddTaskToMainThread(action, true, TaskType.Default);
            _timer.Start();
        }

        private void CatchItem()
        {
            // The position is read first because RemoveFishingHook clears the hook reference.
            var position = _fishingHookEntity.Position;
            RemoveFishingHook();

            DamageFishingRod(1);

            var catchedItem = GetRandomItem();
            _catchItem = _entityPhysicsService.CreateDroppableItem(catchedItem, position, 0);
            // Direction from the hook to the player raised by one unit and normalized, so the item
            // arcs toward the player at ItemVelocity.
            var direction = (_singleplayerPlayer.Position - position + Vector3.up).normalized;

            _catchItem.AddVelocity(direction * ItemVelocity);
            // Removing before adding keeps a single Tick subscription when an earlier catch is
            // still tracked.
            _toolsService.TimeController.Tick -= CheckItemPlayerCollision;
            _toolsService.TimeController.Tick += CheckItemPlayerCollision;
        }

        private ItemStack GetRandomItem()
        {
            // Indices 0, 1 and 2 select fish, junk and treasure with weights 85, 10 and 5; any
            // other index yields null.
            var catchType = Tools.GetIndexByWeight(new float[] { 85, 10, 5 });
            switch (catchType)
            {
                case 0: // fish
                    // Every fish is item 349; the weighted index 0 to 3 goes in as the third
                    // argument of CreateItemStack.
                    var fishType = Tools.GetIndexByWeight(new float[] { 60, 25, 2, 13 });
                    return _itemStackFactory.CreateItemStack(349, 1, fishType);
                case 1: // Junk
                    var junkIndex = Tools.GetIndexByWeight(_junk.Select(k => k.Value).ToArray());
                    return _itemStackFactory.CreateItemStack(_junk[junkIndex].Key, 1);
                case 2: // Treasure
                    var itemId = Tools.GetRandomItem(_treasure);
                    return _itemStackFactory.CreateItemStack(itemId, 1);
                default: return null;
            }
        }

        private void RemoveFishingHook()
        {
            // The timer is disposed even when no hook exists; a step already queued finds the hook
            // null and returns.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            if (_fishingHookEntity == null)
            {
                return;
            }

            _fishingHookEntity.Grounded -= StartBiteWaiting;
            // Detaches the player handlers attached in CastFishingHook, so the next cast does not
            // attach them twice.
            _singleplayerPlayer.TransformChanged -= OnPlayerPositionChanged;
            _singleplayerPlayer.SingleplayerInventory.InventoryController.HotbarChanged -= OnHotbarChanged;
            _singleplayerPlayer.DamagePlayer -= OnPlayerDamaged;
            _singleplayerPlayer.Respawned -= RemoveFishingHook;
            // Clearing the reference makes the next rod use cast a new hook.
            _entityPhysicsService.RemoveEntity(_fishingHookEntity.Id, true);
            _fishingHookEntity = null;
        }

        private void OnHotbarChanged(int[] items)
        {
            var currentItem = _singleplayerPlayer.SingleplayerInventory.CurrentItem;
            // An empty slot or any held item other than id 346 reels the hook in.
            if (currentItem == null || currentItem.Item.Id != 346)
            {
                RemoveFishingHook();
            }
        }

        private void OnPlayerDamaged(long? id, pDamageType type)
        {
            // Only damage that leaves the player dead removes the hook.
            if (!_singleplayerPlayer.IsAlive)
            {
                RemoveFishingHook();
            }
        }

        private void CheckItemPlayerCollision()
        {
            // Runs each tick while a catch is tracked, finding droppable items within the player's
            // bounding box grown by the pickup radius on every axis.
            var entities = _entityPhysicsService.GetEntitiesWithinAABB(typeof(ISingleplayerDroppableItem),
                _singleplayerPlayer.BoundingBox.Expand(_toolsService.SetupProtocolSettings.PickUpRadius,
                    _toolsService.SetupProtocolSettings.PickUpRadius,
                    _toolsService.SetupProtocolSettings.PickUpRadius));

            // Once the catch moves slower than 0.6, tracking stops. An item moved onto the player
            // gets speed 0.5, so it stops being tracked on the next tick.
            if (_catchItem.Motion.magnitude < 0.6f)
            {
                _toolsService.TimeController.Tick -= CheckItemPlayerCollision;
                _catchItem = null;
            }

            if (entities.Count == 0)
            {
                return;
            }

            for (var i = 0; i < entities.Count; i++)
            {
                if (entities[i] == _catchItem)
                {
                    // A tracked catch within the radius is placed on the player and slowed to
                    // ItemNearPlayerVelocity, keeping its direction.
                    _catchItem.Position = _singleplayerPlayer.Position;
                    _catchItem.Motion = _catchItem.Motion.normalized * ItemNearPlayerVelocity;
                    break;
                }
            }
        }

        private void OnPlayerPositionChanged(long id, Vector3 entityPos, float yaw, float pitch)
        {
            if (Vector3.Distance(entityPos, _fishingHookEntity.Position) > MaxFishingHookDistance)
            {
                RemoveFishingHook();
            }
        }

        /// <summary>
        /// Wears the held item and sends the slot's new state as an inventory update. A broken rod
        /// also removes the hook, and the update's last argument reports that it must be removed.
        /// </summary>
        private void DamageFishingRod(short damage = 1)
        {
            var itemInHand = _singleplayerPlayer.SingleplayerInventory.CurrentItem;

            itemInHand.DamageItem(damage);

            if (itemInHand.NeedToRemove)
            {
                RemoveFishingHook();
            }

            _processEventService.ProcessInventoryUpdatedEvent(
                new List<int> { _singleplayerPlayer.SingleplayerInventory.CurrentInventorySlot },
                new List<pItemStack> { EventServiceFactory.CreatePItemStack(itemInHand) }, itemInHand.NeedToRemove);
        }

        public IList<IReleasable> Release()
        {
            // Stops any pending bite step; nothing is handed back to release, hence null.
            if (_timer != null)
            {
                _timer.Dispose();
            }

            _timer = null;

            return null;
        }
    }
}
