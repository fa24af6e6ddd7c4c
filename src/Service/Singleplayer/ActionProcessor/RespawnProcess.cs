/*
 * Respawns the survival player and resets the client to a fresh state. Respawn returns a new spawn
 * position or null, and null falls back to the current spawn position. That point is split into a
 * chunk position and a local position for the protocol. The player update sets full health, the
 * current hunger, oxygen and absorption, an empty inventory and no armor, every cached status
 * effect is reset, and every inventory slot is reported as the all-zero stack. The position change
 * is sent at once, while the map rebuild and the player and inventory updates are queued together
 * on the main thread.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Map;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.StatusEffects;
using Planet.Service.Network;
using Planet.Tools.Map;
using Uniject.Interface;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class RespawnProcess : BaseActionProcess
    {
        private readonly ISurvivalSingleplayerPlayer _singleplayerPlayer;
        private readonly IThreadController _threadController;
        private IMapController _mapController;


        public RespawnProcess(ISingleplayerPlayerHolder singleplayerPlayerHolder, IProcessEventService processEventService, IMapController mapController, IThreadController threadController)
            : base(processEventService)
        {
            // The held player must be a survival player, because this explicit cast throws
            // otherwise.
            _singleplayerPlayer = (ISurvivalSingleplayerPlayer) singleplayerPlayerHolder.Player;
            _mapController = mapController;
            _threadController = threadController;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var newSpawnPosition = _singleplayerPlayer.Respawn();

            var position = newSpawnPosition ?? _singleplayerPlayer.CurrentSpawnPosition;
            // The chunk position is computed after converting from Unity to map coordinates, while
            // the local position is taken from the Unity position directly.
            var chunkPosition = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(position));
            var localPositionPosition = Chunk.ToLocalPosition(position);
            var mapPosition = new pMapPosition
            {
                chunk_position = new pChunkPosition
                {
                    x = chunkPosition.X,
                    z = chunkPosition.Z
                },
                pitch = (int) (_singleplayerPlayer.Rotation.x * 0.71147174f),
                yaw = (int) (_singleplayerPlayer.Rotation.y * 0.71147174f),
                x = localPositionPosition.x,
                y = localPositionPosition.y,
                z = localPositionPosition.z
            };

            var playerInfo = new pPlayer()
            {
                hand_slot = 0,
                health = (int) _singleplayerPlayer.MaxHealth,
                in_battle_till_tick = 0,
                inventory = new pInventory(),
                position = mapPosition,
                armor_points = 0,
                status_effects = new pStatusEffects(),
                food_points = (int) _singleplayerPlayer.Hunger.HungerLevel,
                is_burning = false,
                oxygen_points = _singleplayerPlayer.Breath.OxygenPoints,
                absorption = (int)_singleplayerPlayer.Absorption
            };

            List<int> slots = new List<int>();
            List<pItemStack> items = new List<pItemStack>();

            // Adds one slot index and one all-zero stack for each entry in item_stacks, from 0 to
            // Count - 1, so the whole inventory is reported empty in a single event.
            for (int i = 0; i < _singleplayerPlayer.Inventory.item_stacks.Count; i++)
            {
                slots.Add(i);
                items.Add(EventServiceFactory.CreatePItemStack(0, 0, 0, 0));
            }

            // The cast exposes the factory's cached effects so they can all be reset. Effects
            // never requested from the factory are not in this list.
            List<IStatusEffect> statusEffects = ((IProcessFactory<IStatusEffect>)_singleplayerPlayer.StatusEffectsFactory).GetAllProcessors();
            foreach (var value in statusEffects)
            {
                value.Reset();
            }
            EventServiceFactory.SpecifyStatusEffect(playerInfo);

            ProcessEventService.ProcessPositionChangedEvent(mapPosition);
            // Within one main-thread task, the map rebuild runs before the player and inventory
            // updates.
            _threadController.AddTaskToMainThread(() =>
            {
                _mapController.Rebuild();
                ProcessEventService.ProcessMyPlayerUpdatedEvent(playerInfo);
                ProcessEventService.ProcessInventoryUpdatedEvent(slots, items);
            }, false);

            return null;
        }

        public override IList<IReleasable> Release()
        {
            // Drops the map controller reference before the base release runs.
            _mapController = null;
            return base.Release();
        }
    }
}
