/*
 * Handles opening and closing a tile entity, called a block entity in the protocol, with one
 * process for both. Process checks which action payload is set, open first, and throws if neither
 * is. Each path looks up the tile entity by chunk and decoded block position, runs the processor
 * registered under the tile entity's type name if the lookup finds one, and also runs the
 * "Inventory" processor when the tile entity has an inventory. On success the chunk position is
 * returned in a one-element list. Opening a missing tile entity sends a failure event and logs an
 * error; closing one still queues the closed event.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Enums.Thread;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Network.Protobuf.Event;
using Planet.Service.Network;
using Planet.Service.Singleplayer.TileEntityProcessor;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject.Interface;
using protocol;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class OpenCloseBlockEntityProcess : BaseActionProcess
    {
        private readonly IProcessFactory<ITileEntityProcessor> _processFactory;
        private readonly IProtoEventFactory _protoEventFactory;
        private readonly IThreadController _threadController;
        private readonly ITileEntityService _tileEntityService;


        public OpenCloseBlockEntityProcess(IProcessEventService processEventService, ITileEntityService tileEntityService, IThreadController threadController,
            IProcessFactory<ITileEntityProcessor> processFactory, IProtoEventFactory protoEventFactory)
            : base(processEventService)
        {
            _tileEntityService = tileEntityService;
            _threadController = threadController;
            _processFactory = processFactory;
            _protoEventFactory = protoEventFactory;
        }

        public override List<Vector2i> Process(ProtoAction action)
        {
            var openAction = action.Msg.open_block_entity_action;
            var closeAction = action.Msg.close_block_entity_action;
            if (openAction != null)
            {
                var position = ProcessOpenBlockEntityAction(openAction);
                // A null position means the lookup failed, so null is returned instead of a list.
                return position == null ? null : new List<Vector2i> {position.Value};
            }
            if (closeAction != null)
            {
                var position = ProcessCloseBlockEntityAction(closeAction);
                return position == null ? null : new List<Vector2i> { position.Value };
            }
            // Reached only when the message carries neither an open nor a close payload.
            throw new Exception($"Incorrect action processing by OpenCloseBlockEntityProcess: {action.ProtoActionType}");
        }

        /// <summary>
        /// Adds the tile-entity processor factory to the list from the base release, so callers get
        /// it along with the base entries.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            var releaseList = base.Release();
            releaseList.Add(_processFactory);
            return releaseList;
        }

        private Vector2i? ProcessCloseBlockEntityAction(pCloseBlockEntityAction closeBlockEntityAction)
        {
            var chunkPosition = new Vector2i(closeBlockEntityAction.chunk_position.x, closeBlockEntityAction.chunk_position.z);
            var position = TDLBlockParser.ExtractPosition(closeBlockEntityAction.block_index);
            var tileEntity = _tileEntityService.Get(chunkPosition, position);
            if (tileEntity == null)
            {
                // The closed event is still queued on the main thread when the tile entity is
                // missing, but no chunk position is returned.
                _threadController.AddTask(ProcessEventService.ProcessEntityClosedEvent, Priority.MainThread);
                return null;
            }
            // Processors are keyed by the enum name from ToString. The type-specific step is
            // skipped when that lookup returns null.
            var tileEntityProcessor = _processFactory.GetProcessor(tileEntity.Type.ToString());
            if (tileEntityProcessor != null)
                tileEntityProcessor.Close(tileEntity);
            if (tileEntity.HasInventory)
            {
                // This result is used without a null check, so an "Inventory" processor must be
                // resolvable whenever a tile entity has an inventory.
                var inventoryTileEntityProcessor = _processFactory.GetProcessor("Inventory");
                inventoryTileEntityProcessor.Close(tileEntity);
            }
            // The closed event is queued for the main thread, whereas the opened event is sent on
            // the calling thread.
            _threadController.AddTask(ProcessEventService.ProcessEntityClosedEvent, Priority.MainThread);

            return chunkPosition;
        }

        private Vector2i? ProcessOpenBlockEntityAction(pOpenBlockEntityAction openBlockEntityAction)
        {
            var chunkPosition = new Vector2i(openBlockEntityAction.chunk_position.x, openBlockEntityAction.chunk_position.z);
            var position = TDLBlockParser.ExtractPosition(openBlockEntityAction.block_index);
            var tileEntity = _tileEntityService.Get(chunkPosition, position);
            if (tileEntity == null)
            {
                pMessage msg = new pMessage
                {
                    type = pMessage.Type.OpenBlockEntityFailedEvent,
                    open_block_entity_failed_event = new pOpenBlockEntityFailedEvent
                    {
                        error_code = ActionError.BlockEntityNotFound  
                    }
                };
                ProtoEvent protoEvent = _protoEventFactory.Create(msg);
                protoEvent.ProcessEvent(ProcessEventService);
                // The block position is decoded a second time for the log message.
                SLogger.LogError("Block entity not found: " + TDLBlockParser.ExtractPosition(openBlockEntityAction.block_index));
                return null;
            }

            // The payload copies the action's block index and chunk position and adds the tile
            // entity's type. The processors receive it in Open, type-specific first and then
            // inventory, before it is sent.
            var tileEntityEvent = new pBlockEntity
            {
                block_index = openBlockEntityAction.block_index,
                chunk_position = openBlockEntityAction.chunk_position,
                type = tileEntity.Type
            };
            var tileEntityProcessor = _processFactory.GetProcessor(tileEntity.Type.ToString());
            if (tileEntityProcessor != null)
                tileEntityProcessor.Open(tileEntity, tileEntityEvent);
            if (tileEntity.HasInventory)
            {
                var inventoryTileEntityProcessor = _processFactory.GetProcessor("Inventory");
                inventoryTileEntityProcessor.Open(tileEntity, tileEntityEvent);
            }
            ProcessEventService.ProcessBlockEntityOpenedEvent(tileEntityEvent);

            return chunkPosition;
        }
    }
}
