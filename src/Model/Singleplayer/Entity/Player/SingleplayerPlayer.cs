/*
 * Represents the game's own player in singleplayer as a living entity, wrapping the supplied
 * IPlayer for its id and movement component. It reports changes of its own state to
 * ProcessEventService as player-updated events: burning, health, speed, maximum jump height and
 * status effects. Position changes go out as position events instead. It saves and loads the
 * default spawn point, the selected slot and the inventory through NBT. The inventory itself is a
 * component fetched from the compositor. Initialize must be called after construction to hook
 * burning, cactus collision and the status effects to this player, and Release unhooks the speed
 * handler and hands back the chunk content provider.
 */
using System;
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Inventory;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.ChunkContent;
using Planet.Service.Network;
using Planet.Service.Singleplayer.ActionProcessor;
using Planet.Service.Singleplayer.Components;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using UnityEngine;
using Uniject.Interface;
using EntityType = Planet.Enums.EntityType;

namespace Planet.Model.Singleplayer.Entity.Player
{
    public abstract class SingleplayerPlayer : LivingEntity, ISingleplayerPlayer
    {
        protected readonly IProcessEventService ProcessEventService;
        protected IChunkContentProvider ChunkContentProvider;
        private readonly IPlayer _player;

        protected SingleplayerPlayer(IPlayer player, IMap map, IToolsService toolsService, IProcessEventService processEventService, IChunkContentProvider chunkContentProvider,
            ILivingEntityCompositor compositor)
            : base(map, toolsService, compositor)
        {
            ProcessEventService = processEventService;

            ChunkContentProvider = chunkContentProvider;

            // Starts at full health, which is 20 here because MaxHealth is fixed below unless a
            // subclass overrides it.
            Health = MaxHealth;
            // Every speed change is pushed to the player-updated event; the handler is removed
            // again in Release.
            SpeedModifier.ChangeValue += SpeedModifierOnChangeValue;

            // Movement is shared with the wrapped player's component rather than created here.
            MovingEntityComponent = player.MovingEntityComponent;
            _player = player;
        }

        /// <summary>
        /// The game's own player's id, so what the server reports of its player (damage, pick-ups,
        /// shots, a tamed animal's owner) is the client's player.
        /// </summary>
        public override long Id { get { return _player.Id; } }

        /// <summary>
        /// колличество очков урона наносимого игроком без внешних предметов
        /// </summary>
        protected override int BaseAttack
        {
            get
            {
                return 1;
            }
        }

        public event Action<long?, protocol.pDamageType> DamagePlayer;

        public override bool IsBurning
        {
            get { return base.IsBurning; }
            set
            {
                // Only a real change is stored and reported, so setting the same value twice sends
                // a single update.
                if (IsBurning != value)
                {
                    base.IsBurning = value;

                    var playerInfo = new protocol.pPlayer()
                    {
                        is_burning = value
                    };
                    ProcessEventService.ProcessMyPlayerUpdatedEvent(playerInfo);
                }
            }
        }
        public override float MaxHealth
        {
            get { return 20F; }
        }
        public override float Speed
        {
            // Base speed scaled by the modifier, e.g. a Result of 0.5 gives 6.28 × 0.5 = 3.14.
            get { return 6.28F * SpeedModifier.Result; }
        }
        public override EntityType EntityType
        {
            get { return EntityType.Player; }
        }

        public Vector3 CurrentSpawnPosition
        {
            get
            {
                var position = SpawnPosition;
                // An explicit SpawnPosition wins; while it is null the default spawn is used.
                return position.HasValue ? position.Value : DefaultSpawnPosition;
            }
        }
        public Vector3 DefaultSpawnPosition { get; set; }
        public List<int> HotBar
        {
            get
            {
                // A fresh copy of the hot bar ids on every read, so editing the returned list does
                // not change the inventory.
                var items = new List<int>();
                for (var i = 0; i < SingleplayerInventory.HotBar.Length; i++)
                {
                    items.Add(SingleplayerInventory.HotBar[i]);
                }
                return items;
            }
        }

        public protocol.pInventory Inventory
        {
            get
            {
                var items = new List<protocol.pItemStack>();
                // Main inventory stacks come first in item_stacks, then the armor stacks, in slot
                // order.
                AddItemsToInventory(SingleplayerInventory.MainInventory, items);
                AddItemsToInventory(SingleplayerInventory.ArmorInventory, items);

                var pInventory = new protocol.pInventory();
                pInventory.item_stacks.AddRange(items);
                return pInventory;
            }
        }

        public override void WriteEntity(NbtCompound nbtCompound)
        {
            base.WriteEntity(nbtCompound);

            var defaultSpawn = DefaultSpawnPosition;
            // Stores the default spawn as three floats x, y, z, read back by index 0, 1, 2 in
            // LoadEntity.
            nbtCompound.Tags.Add(new NbtList("DefaultSpawnPos", CreateFloatNbtList(new[] { defaultSpawn.x, defaultSpawn.y, defaultSpawn.z }).Tags, NbtTagType.TAG_Compound));
            nbtCompound.Tags.Add(new NbtInt("SelectedItemSlot", SingleplayerInventory.CurrentInventorySlot));
            
            // The inventory writes its own entries into this list before it is added to the
            // compound.
            var inventoryList = new NbtList("Inventory", new List<NbtTag>(), NbtTagType.TAG_Compound);
            SingleplayerInventory.WriteToNbtFile(inventoryList.Tags);
            nbtCompound.Tags.Add(inventoryList);
        }

        public override void LoadEntity(NbtCompound entityTag)
        {
            base.LoadEntity(entityTag);
            // The facing is written as yaw (negated by GetCurrentRotationY) then pitch; it is read
            // back as pitch and yaw, as the position events send them.
            Vector2 rotation = entityTag.Get<NbtList>("Rotation").ToVector2();
            // 1.4055399 is the reciprocal of the 0.71147174 used in SetPosition, so a sent angle
            // is scaled back, e.g. a stored 64 becomes about 89.95.
            Rotation = new Vector3(rotation.y * 1.4055399f, -rotation.x * 1.4055399f, 0);

            // The default spawn is read without a presence check, unlike the inventory and the
            // selected slot below.
            var playerPosition = entityTag.Get<NbtList>("DefaultSpawnPos");
            var x = playerPosition.Get<NbtFloat>(0).Value;
            var y = playerPosition.Get<NbtFloat>(1).Value;
            var z = playerPosition.Get<NbtFloat>(2).Value;
            DefaultSpawnPosition = new Vector3(x, y, z);

            // The inventory is optional; without the tag the current inventory contents are kept.
            if (entityTag.Contains<NbtList>("/Inventory"))
            {
                var inventoryTag = entityTag.Get<NbtList>("Inventory");
                SingleplayerInventory.ReadFromNbtFile(inventoryTag);
            }
            // Read after the inventory, which resets the hot bar, and picked as a hot bar click
            // picks it, so the hot bar keeps its order.
            if (entityTag.Contains<NbtInt>("/SelectedItemSlot"))
            {
                SingleplayerInventory.InventoryController.SetCurrentInventorySlot(entityTag.Get<NbtInt>("SelectedItemSlot").Value, true);
            }
        }

        public bool IsGodMode { get; set; }
        public ISingleplayerInventory SingleplayerInventory
        {
            // Fetched from the compositor on each access rather than cached.
            get { return Compositor.GetComponent<Model.Singleplayer.Inventory.SingleplayerInventory>(); }
        }
        public Vector3? SpawnPosition { get; set; }

        public override void UpdateStatusEffects()
        {
            var statusEffectProcessors = StatusEffectsFactory.GetAllProcessors();
            var pPlayer = EventServiceFactory.CreatePlayerInfo();
            // Called once without an effect before the loop, so the update goes out even when no
            // processor contributes one.
            EventServiceFactory.SpecifyStatusEffect(pPlayer);
            // All enabled processors with a current effect are added to the same player info, so
            // one update carries every effect.
            foreach (var effectProcessor in statusEffectProcessors)
            {
                if (effectProcessor.Enable)
                {
                    var statusEffect = effectProcessor.GetStatusEffect();
                    if (statusEffect != null)
                    {
                        EventServiceFactory.SpecifyStatusEffect(pPlayer, statusEffect);
                    }
                }
            }
            ProcessEventService.ProcessMyPlayerUpdatedEvent(pPlayer);
        }

        public override IList<IReleasable> Release()
        {
            // The inventory is cleared and the speed handler removed before the base release
            // builds the list of released objects.
            SingleplayerInventory.Clear();
            SpeedModifier.ChangeValue -= SpeedModifierOnChangeValue;
            var releasedEntities = base.Release();
            // The caller receives the chunk content provider to release along with the rest, and
            // this player drops its reference.
            releasedEntities.Add(ChunkContentProvider);
            ChunkContentProvider = null;
            return releasedEntities;
        }

        public override void SetPosition(Vector3 worldPosition)
        {
            // The base updates the entity first, so ChunkPosition below already reflects the new
            // position.
            base.SetPosition(worldPosition);

            // The position is sent as chunk coordinates plus a position local to that chunk.
            var localPos = Chunk.ToLocalPosition(worldPosition);
            ProcessEventService.ProcessPositionChangedEvent(new protocol.pMapPosition
            {
                chunk_position = new protocol.pChunkPosition
                {
                    x = ChunkPosition.X,
                    z = ChunkPosition.Z
                },
                pitch = (int) (Rotation.x*0.71147174f),
                yaw = (int) (Rotation.y*0.71147174f),
                x = localPos.x,
                y = localPos.y,
                z = localPos.z
            });
        }

        /// <summary>
        /// Keeps x and z but replaces y with the height map value of that column, e.g. (10.4, 80,
        /// 3.2) over a column of height 64 becomes (10.4, 64, 3.2).
        /// </summary>
        public Vector3 GetCorrectedPosition(Vector3 position)
        {
            var voxel = Vector3i.Unity2MapPosition(position);

            var chunk = Map.GetChunk(Chunk.ToChunkPosition(voxel));
            var localEntityPosition = Chunk.ToLocalPosition(voxel);
            var realHeight = chunk.HeightMap[localEntityPosition.X][localEntityPosition.Z];
            // Vector3 is a struct, so only the local copy is changed and then returned.
            position.Set(position.x, realHeight, position.z);
            return position;
        }

        /// <summary>
        /// Binds burning, cactus collision and every IStatusEffect processor to this player;
        /// without it they have no entity to act on.
        /// </summary>
        public void Initialize()
        {
            Burning.Initialize(this);
            CactusCollision.Initialize(this);
            var statusEffectsList = StatusEffectsFactory.GetAllProcessors<IStatusEffect>();
            foreach (var statusEffect in statusEffectsList)
            {
                statusEffect.Initialize(this);
            }
        }

        protected override void JumpHeightModifierOnChangeValue()
        {
            var pPlayer = EventServiceFactory.CreatePlayerInfo();
            // Sends only the new maximum jump height whenever the jump height modifier changes.
            pPlayer.max_jump_height = MaxJumpHeight;
            ProcessEventService.ProcessMyPlayerUpdatedEvent(pPlayer);
        }

        void SpeedModifierOnChangeValue()
        {
            var pPlayer = EventServiceFactory.CreatePlayerInfo();
            pPlayer.movement_speed = Speed;
            ProcessEventService.ProcessMyPlayerUpdatedEvent(pPlayer);
        }

        protected override void OnBurningChanged()
        {
            // Built directly with only is_burning set, as in the IsBurning setter.
            var pPlayer = new protocol.pPlayer()
            {
                is_burning = IsBurning
            };
            ProcessEventService.ProcessMyPlayerUpdatedEvent(pPlayer);
        }

        protected override void OnEntityUpdate()
        {
            // Each tick checks cactus contact, then breath, then whether the position changed.
            CactusCollision.UpdateTick();

            // Breath is checked at head height, e.g. a Position.y of 64.2 tests the voxel at y 65.
            Breath.UpdateTick(new Vector3i(Position3I.X, (int) (Position.y + 1.59f), Position3I.Z));

            CheckPositionChange();
        }

        protected override void OnHealthsChanged()
        {
            var pPlayer = EventServiceFactory.CreatePlayerInfo();
            // Health is truncated for the event, e.g. 19.5 is sent as 19.
            pPlayer.health = (int) Health;
            ProcessEventService.ProcessMyPlayerUpdatedEvent(pPlayer);
        }

        private void AddItemsToInventory(ItemStack[] items, List<protocol.pItemStack> inventoryItems)
        {
            // One entry per slot, so the count matches the array length.
            for (var i = 0; i < items.Length; i++)
            {
                var itemStack = items[i];
                inventoryItems.Add(EventServiceFactory.CreatePItemStack(itemStack));
            }
        }

        protected void OnDamagePlayer(long? id, protocol.pDamageType type)
        {
            // No handler may be attached, so the event is raised only when one is.
            if (DamagePlayer != null)
            {
                DamagePlayer(id, type);
            }
        }

        protected NbtList CreateFloatNbtList(float[] floatArray)
        {
            var list = new NbtList();
            for (int i = 0; i < floatArray.Length; i++)
            {
                // List elements are unnamed floats.
                list.Tags.Add(new NbtFloat(null, floatArray[i]));
            }
            return list;
        }
    }
}
