/*
 * Mirrors a furnace's progress to the event pipeline. Open writes the furnace process into the
 * initial message and subscribes to two entity events. The state event resends the inventory and
 * the process as the factory reads them from the entity. The inventory event carries a
 * FurnaceState and builds its message by hand, timing the process from the current tick. Close
 * detaches both handlers, and Release closes only the furnace opened last.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Network;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.TileEntityProcessor
{
    public class FurnaceEntityProcessor : ITileEntityProcessor
    {
        private readonly IToolsService _toolsService;
        private readonly IProcessEventService _processEventService;

        /// <summary>
        /// Open overwrites this without closing the previous furnace, so an earlier furnace stays
        /// subscribed until Close is called with it.
        /// </summary>
        private ISingleplayerFurnaceTileEntity _furnaceTileEntity;

        public FurnaceEntityProcessor(IToolsService toolsService, IProcessEventService processEventService)
        {
            _toolsService = toolsService;
            _processEventService = processEventService;
        }

        public void Close(ISingleplayerTileEntity tileEntity)
        {
            if (tileEntity == _furnaceTileEntity)
                _furnaceTileEntity = null;

            // Both handlers are detached from any furnace passed in, whether or not it is the
            // remembered one.
            var furnaceTileEntity = tileEntity as ISingleplayerFurnaceTileEntity;
            if (furnaceTileEntity != null)
            {
                furnaceTileEntity.NotifyChangeStateTileEntity -= FurnaceTileEntityOnNotifyChangeStateTileEntity;
                furnaceTileEntity.NotifyChangeInventoryTileEntity -= FurnaceTileEntityOnNotifyChangeInventoryTileEntity;
            }
        }

        public void Open(ISingleplayerTileEntity tileEntity, pBlockEntity pBlockEntity)
        {
            // The cast throws for entities that are not furnaces.
            _furnaceTileEntity = (ISingleplayerFurnaceTileEntity)tileEntity;

            // The initial message gets its process values before the handlers are attached, so
            // only later changes arrive through the events.
            EventServiceFactory.SpecifyFurnaceProcess(pBlockEntity, _furnaceTileEntity, _toolsService);

            _furnaceTileEntity.NotifyChangeStateTileEntity += FurnaceTileEntityOnNotifyChangeStateTileEntity;
            _furnaceTileEntity.NotifyChangeInventoryTileEntity += FurnaceTileEntityOnNotifyChangeInventoryTileEntity;
        }

        public IList<IReleasable> Release()
        {
            if (_furnaceTileEntity != null)
                Close(_furnaceTileEntity);
            return new List<IReleasable>();
        }

        /// <summary>
        /// Attached to the entity's NotifyChangeInventoryTileEntity event; the FurnaceState
        /// argument chooses which process is reported.
        /// </summary>
        private void FurnaceTileEntityOnNotifyChangeInventoryTileEntity(ISingleplayerFurnaceTileEntity entity,
            FurnaceState furnaceState)
        {
            // Every slot is converted, but only the first three are sent below, so a furnace
            // inventory with fewer than three slots makes the indexing throw.
            var pStacks = new List<pItemStack>();
            for (var i = 0; i < entity.Inventory.Length; i++)
                pStacks.Add(EventServiceFactory.CreatePItemStack(entity.Inventory[i]));
       
            switch (furnaceState)
            {
                // Item burning gets a fixed window that starts now and ends 200 ticks later; at
                // tick 1000 the client gets 1000 to 1200.
                case FurnaceState.ItemBurningStart:
                    _processEventService.ProcessBlockEntityUpdatedEvent(new pBlockEntity
                    {
                        block_index = TDLBlockParser.PackPos(entity.BlockPosition),
                        chunk_position = new pChunkPosition { x = entity.ChunkPosition.X, z = entity.ChunkPosition.Z },
                        type = pBlockEntityType.Furnace,
                        furnace = new pFurnace
                        {
                            item_burning_process = new pProcess
                            {
                                is_active = true,
                                start_time = _toolsService.TimeController.Ticks,
                                end_time = _toolsService.TimeController.Ticks + 200L
                            }
                        },
                        inventory = new pInventory
                        {
                            item_stacks =
                            {
                                pStacks[0], pStacks[1], pStacks[2]
                            }
                        }
                    });
                    break;
                // Only is_active false is sent, and start and end times stay unset.
                case FurnaceState.ItemBurningFinish:
                    _processEventService.ProcessBlockEntityUpdatedEvent(new pBlockEntity
                    {
                        block_index = TDLBlockParser.PackPos(entity.BlockPosition),
                        chunk_position = new pChunkPosition { x = entity.ChunkPosition.X, z = entity.ChunkPosition.Z },
                        type = pBlockEntityType.Furnace,
                        furnace = new pFurnace
                        {
                            item_burning_process = new pProcess
                            {
                                is_active = false
                            }
                        },
                        inventory = new pInventory
                        {
                            item_stacks =
                            {
                                pStacks[0], pStacks[1], pStacks[2]
                            }
                        }
                    });
                    break;
                // The length of the fuel window comes from the entity's FurnaceBurnTime; at tick
                // 1000 with a burn time of 1600 the end is 2600.
                case FurnaceState.FuelBurningStart:
                    _processEventService.ProcessBlockEntityUpdatedEvent(new pBlockEntity
                    {
                        block_index = TDLBlockParser.PackPos(entity.BlockPosition),
                        chunk_position = new pChunkPosition { x = entity.ChunkPosition.X, z = entity.ChunkPosition.Z },
                        type = pBlockEntityType.Furnace,
                        furnace = new pFurnace
                        {
                            fuel_burning_process = new pProcess
                            {
                                is_active = true,
                                start_time = _toolsService.TimeController.Ticks,
                                end_time = _toolsService.TimeController.Ticks + entity.FurnaceBurnTime
                            }
                        },
                        inventory = new pInventory
                        {
                            item_stacks =
                            {
                                pStacks[0], pStacks[1], pStacks[2]
                            }
                        }
                    });
                    break;
                // Any other FurnaceState value throws, so each new state needs its own case here.
                default:
                    throw new ArgumentOutOfRangeException("furnaceState", furnaceState, null);
            }
        }

        /// <summary>
        /// Attached to NotifyChangeStateTileEntity; it sends a full snapshot built by the factory
        /// helpers instead of the hand-built messages above.
        /// </summary>
        private void FurnaceTileEntityOnNotifyChangeStateTileEntity(ISingleplayerFurnaceTileEntity entity)
        {
            var pFurnaceTileEntity = EventServiceFactory.CreateBlockEntityUpdatedEvent(pBlockEntityType.Furnace,
                entity.BlockPosition, entity.ChunkPosition);
            EventServiceFactory.SpecifyInventory(pFurnaceTileEntity, entity);
            EventServiceFactory.SpecifyFurnaceProcess(pFurnaceTileEntity, entity, _toolsService);
            _processEventService.ProcessBlockEntityUpdatedEvent(pFurnaceTileEntity);
            
        }


    }
}
