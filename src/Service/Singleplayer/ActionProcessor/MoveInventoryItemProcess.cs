/*
 * Moves items between the local player's inventory and a tile entity's inventory, in the direction
 * set by to_player_inventory. When items go into the tile entity, a target slot of -1 lets the
 * tile entity place the stack itself. An explicit target slot either merges with an equal stack
 * that still has room or fills an empty slot with a new stack, and the player's source slot is
 * then reduced and reported. When items go to the player, the tile entity's stack is offered to
 * the player inventory, each filled slot is reported and an emptied source slot is cleared. If
 * automatic placement or the addition to the player finds no slot, a failure event is sent and the
 * method returns before ApplyChange.
 */
using System.Collections.Generic;
using Planet.Model.Map.Item;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Network.Protobuf.Event;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class MoveInventoryItemProcess : BaseActionProcess
    {
        private readonly IItemStackFactory _itemStackFactory;
        private readonly IProtoEventFactory _protoEventFactory;
        private readonly ISingleplayerPlayer _singleplayerPlayer;
        private readonly ITileEntityService _tileEntityService;


        public MoveInventoryItemProcess(ISingleplayerPlayerHolder singleplayerPlayerHolder, ITileEntityService tileEntityService,
            IItemStackFactory itemStackFactory, IProcessEventService processEventService, IProtoEventFactory protoEventFactory)
            : base(processEventService)
        {
            _singleplayerPlayer = singleplayerPlayerHolder.Player;
            _tileEntityService = tileEntityService;
            _itemStackFactory = itemStackFactory;
            _protoEventFactory = protoEventFactory;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var moveInventoryItemAction = action.Msg.move_inventory_item_action;
            // Both directions use this one lookup, keyed by the action's chunk x/z and the block
            // position decoded from block_index.
            var tileEntity = _tileEntityService.Get(new Vector2i(moveInventoryItemAction.chunk_position.x, moveInventoryItemAction.chunk_position.z), TDLBlockParser.ExtractPosition(moveInventoryItemAction.block_index));
            if (!moveInventoryItemAction.to_player_inventory)
            {
                // This read is used for equality checks and automatic placement. The slot is read
                // again after the move because the move may have changed it.
                var itemStack = _singleplayerPlayer.SingleplayerInventory[moveInventoryItemAction.source_slot];
                if (tileEntity.HasInventory)
                {
                    //Add item stack into tile entity
                    var tileEntityWithInventory = (ISingleplayerTileEntityInventory)tileEntity;
                    if (moveInventoryItemAction.target_slot == -1) //byte.MaxValue(-1) slot means auto choose slot for item stack
                    {
                        // The helper has already sent the failure event, so this early return also
                        // skips ApplyChange.
                        if (!AddItemStackToTileEntity(tileEntityWithInventory, itemStack, moveInventoryItemAction))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        var target = tileEntityWithInventory[moveInventoryItemAction.target_slot];
                        var isRemoveSourceItem = false;
                        if (target != null)
                        {
                            // count is the number of items the action moves. For example, a target
                            // holding 10 with count 5 needs room for 15.
                            var newTargetStackSize = target.StackSize + moveInventoryItemAction.count;

                            // A merge needs an equal item and room for the whole count. If either
                            // check fails, nothing moves and no failure event is sent, but the
                            // source slot is still reported below.
                            if (target.IsItemEqual(itemStack, true) && tileEntityWithInventory[moveInventoryItemAction.target_slot].MaxStackSize >= newTargetStackSize) //Item's max stack size not less then merge operation sum
                            {
                                tileEntityWithInventory[moveInventoryItemAction.target_slot].SetStackSize((byte) (target.StackSize + moveInventoryItemAction.count));
                                isRemoveSourceItem = true;
                            }
                        }
                        else
                        {
                            // An empty target slot always accepts the move. A new stack is made
                            // there with the source's item id, damage and RGB but only count
                            // items, and the rest stays in the player's slot.
                            isRemoveSourceItem = true;
                            var sourceItemStack = _singleplayerPlayer.SingleplayerInventory.MainInventory[moveInventoryItemAction.source_slot];
                            tileEntityWithInventory[moveInventoryItemAction.target_slot] = _itemStackFactory.CreateItemStack(sourceItemStack.Item.Id, (byte) moveInventoryItemAction.count, sourceItemStack.ItemDamage,sourceItemStack.RGB);
                        }
                        if (isRemoveSourceItem)//Remove item stack from source player`s inventory
                        {
                            // The moved count is subtracted from the source stack: 20 items with
                            // count 5 leaves 15, and a count equal to the stack size leaves 0.
                            _singleplayerPlayer.SingleplayerInventory[moveInventoryItemAction.source_slot].SetStackSize(
                                (byte) (_singleplayerPlayer.SingleplayerInventory[moveInventoryItemAction.source_slot].StackSize - moveInventoryItemAction.count));
                        }
                    }

                    // Re-read so the event shows the slot's current state. A null or NeedToRemove
                    // stack clears the slot and is sent as the all-zero stack; any other stack is
                    // sent as it now stands.
                    itemStack = _singleplayerPlayer.SingleplayerInventory[moveInventoryItemAction.source_slot];
                    if (itemStack == null || itemStack.NeedToRemove)
                    {
                        _singleplayerPlayer.SingleplayerInventory[moveInventoryItemAction.source_slot] = null;
                        ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { moveInventoryItemAction.source_slot }, new List<pItemStack> { EventServiceFactory.CreatePItemStack(0, 0, 0, 0) });
                    }
                    else
                    {
                        ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { moveInventoryItemAction.source_slot }, new List<pItemStack> { EventServiceFactory.CreatePItemStack(itemStack) });
                    }
                }
            }
            else
            {
                var itemStack = tileEntity.Inventory[moveInventoryItemAction.source_slot];
                // The count is passed separately from the tile entity's stack.
                var fillSlots = _singleplayerPlayer.SingleplayerInventory.AddItemStack(itemStack, (byte) moveInventoryItemAction.count);
                // No filled slots means nothing was placed. The failure event is sent and
                // ApplyChange is skipped.
                if (fillSlots.Count == 0)
                {
                    _protoEventFactory.Create(CreateMoveInventoryItemFailedEvent(ActionError.PlayerInventoryFull)).ProcessEvent(ProcessEventService);
                    return null;
                }
                // One inventory event is sent per filled slot, each carrying that slot's stack
                // after the addition.
                for (int i = 0; i < fillSlots.Count; i++)
                {
                    var item = _singleplayerPlayer.SingleplayerInventory[fillSlots[i]];
                    ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { fillSlots[i] }, new List<pItemStack> { EventServiceFactory.CreatePItemStack(item) });
                }
                // Re-read after the addition. A null or NeedToRemove result clears the tile
                // entity's slot, while a stack that still has items stays.
                var resultItemStack = tileEntity.Inventory[moveInventoryItemAction.source_slot];

                if (resultItemStack == null || resultItemStack.NeedToRemove)
                {
                    tileEntity.Inventory[moveInventoryItemAction.source_slot] = null;
                }
            }
            // Reached on every path that does not return early, including the case where the tile
            // entity has no inventory in the first branch.
            tileEntity.ApplyChange();
            return null;
        }

        /// <summary>
        /// Builds the failure message. Both callers pass PlayerInventoryFull, including when it is
        /// the tile entity that lacks room.
        /// </summary>
        private static pMessage CreateMoveInventoryItemFailedEvent(ActionError actionError)
        {
            var msg = new pMessage
            {
                type = pMessage.Type.MoveInventoryItemFailedEvent,
                move_inventory_item_failed_event = new pMoveInventoryItemFailedEvent
                {
                    error_code = actionError
                }
            };
            return msg;
        }

        /// <summary>
        /// Lets the tile entity choose the slots for count items of the stack. An empty slot list
        /// sends the failure event and returns false; otherwise it returns true. The caller
        /// re-reads the player's source slot afterwards.
        /// </summary>
        private bool AddItemStackToTileEntity(ISingleplayerTileEntityInventory inventoryTileEntity, ItemStack itemStack, pMoveInventoryItemAction moveInventoryItemAction)
        {
            var slots = inventoryTileEntity.AddItemStack(itemStack, (byte)moveInventoryItemAction.count);
            if (slots.Count == 0)
            {
                _protoEventFactory.Create(CreateMoveInventoryItemFailedEvent(ActionError.PlayerInventoryFull)).ProcessEvent(ProcessEventService);
                return false;
            }
            return true;
        }
    }
}
