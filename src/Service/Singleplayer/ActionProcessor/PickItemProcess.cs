/*
 * Picks up a dropped entity into the local player's inventory. An entity of type Item yields a
 * stack built from its own stack. Any other entity is treated as an arrow and yields a single item
 * with id 262, whose damage is the arrow's metadata. If the inventory takes nothing, a
 * PickItemFailedEvent with PlayerInventoryFull is sent and the entity stays. Otherwise each filled
 * slot is reported, the pickup is announced with the player's id and the entity is removed. An
 * unknown entity id is only logged.
 */
using System.Collections.Generic;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Event;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Service.Network;
using Planet.Service.Singleplayer.Physics;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class PickItemProcess : BaseActionProcess
    {
        private readonly IEntityPhysicsService _entityPhysicsService;
        private readonly IItemStackFactory _itemStackFactory;
        private readonly ISingleplayerPlayer _singleplayerPlayer;
        private readonly IProtoEventFactory _protoEventFactory;


        public PickItemProcess(IProcessEventService processEventService, IEntityPhysicsService entityPhysicsService, IItemStackFactory itemStackFactory,
            ISingleplayerPlayerHolder singleplayerPlayerHolder, IProtoEventFactory protoEventFactory)
            : base(processEventService)
        {
            _entityPhysicsService = entityPhysicsService;
            _itemStackFactory = itemStackFactory;
            _singleplayerPlayer = singleplayerPlayerHolder.Player;
            _protoEventFactory = protoEventFactory;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var pickItemAction = action.Msg.pick_item_action;
            var droppedEntity = _entityPhysicsService.GetEntity(pickItemAction.entity_id);
            if (droppedEntity != null)
            {
                ItemStack itemStack;
                if (droppedEntity.EntityType == Enums.EntityType.Item)
                {
                    var droppedItemStack = ((ISingleplayerDroppableItem)_entityPhysicsService.GetEntity(pickItemAction.entity_id)).ItemStack;
                    // The stack added is built by the factory from the dropped stack's id, size,
                    // damage and RGB.
                    itemStack = _itemStackFactory.CreateItemStack(droppedItemStack.Item.Id, droppedItemStack.StackSize, droppedItemStack.ItemDamage,
                        droppedItemStack.RGB);
                }
                else
                {
                    // Every entity type other than Item must implement ISingleplayerArrow here,
                    // because the explicit cast throws otherwise.
                    var metaData = ((ISingleplayerArrow) _entityPhysicsService.GetEntity(pickItemAction.entity_id)).Metadata;
                    itemStack = _itemStackFactory.CreateItemStack(262, 1, metaData, 0);
                }
                var fillSlots = _singleplayerPlayer.SingleplayerInventory.AddItemStackToInventory(itemStack);
                // A null list and an empty list both count as no room.
                if (fillSlots == null || fillSlots.Count == 0)
                {
                    pMessage msg = new pMessage
                    {
                        type = pMessage.Type.PickItemFailedEvent,
                        pick_item_failed_event = new pPickItemFailedEvent
                        {
                            entity_id = pickItemAction.entity_id,
                            error_code = ActionError.PlayerInventoryFull
                        }
                    };
                    ProtoEvent protoEvent = _protoEventFactory.Create(msg);
                    protoEvent.ProcessEvent(ProcessEventService);
                    return null;
                }
                for (int i = 0; i < fillSlots.Count; i++)
                {
                    // A filled slot that reads back null reports a count of 0. Each event combines
                    // the picked stack's id, damage and RGB with the slot's own current size, so a
                    // slot that held 10 and received 5 reports 15.
                    var count = _singleplayerPlayer.SingleplayerInventory[fillSlots[i]] != null ? _singleplayerPlayer.SingleplayerInventory[fillSlots[i]].StackSize : (byte)0;
                    ProcessEventService.ProcessInventoryUpdatedEvent( new List<int> { fillSlots[i] }, new List<pItemStack> { EventServiceFactory.CreatePItemStack(itemStack.Item.Id, itemStack.ItemDamage, count, itemStack.RGB) });
                }

                // The picked-up event is sent before the entity is removed. RemoveEntity gets
                // false as its second argument.
                ProcessEventService.ProcessItemPickedUpEvent(pickItemAction.entity_id, _singleplayerPlayer.Id);
                _entityPhysicsService.RemoveEntity(pickItemAction.entity_id, false);
            }
            else
            {
                SLogger.LogError(SLogger.LogComponents.Errors, "Not found droppable item: " + pickItemAction.entity_id);
            }

            return null;
        }
    }
}
