/*
 * Keeps an open brewing stand in sync with the event pipeline. Open writes the brewing process
 * into the initial block-entity message and subscribes to the stand's inventory changes. Each
 * later change sends two things: a block put whose metadata shows which of the three bottle slots
 * are filled, and a block-entity update. Close and Release remove the subscription, and only the
 * stand opened last is remembered for Release.
 */
using System.Collections.Generic;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Network;
using Planet.Service.Tools;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.TileEntityProcessor
{
    public class BrewingStandEntityProcessor: ITileEntityProcessor
    {
        private readonly IProcessEventService _processEventService;
        private readonly IToolsService _toolsService;
        /// <summary>
        /// The stand most recently passed to Open; Close clears it when given that same entity, so
        /// Release then has nothing to close.
        /// </summary>
        private ISingleplayerBrewingStandTileEntity _brewingStandTileEntity;

        public BrewingStandEntityProcessor(IProcessEventService processEventService, IToolsService toolsService)
        {
            _processEventService = processEventService;
            _toolsService = toolsService;
        }

        public void Close(ISingleplayerTileEntity tileEntity)
        {
            if( tileEntity == _brewingStandTileEntity)
                _brewingStandTileEntity = null;

            // The handler is detached from any brewing stand passed in, not only the remembered
            // one, so a stand replaced by a later Open can still be detached.
            var brewingStandTileEntity = tileEntity as ISingleplayerBrewingStandTileEntity;
            if (brewingStandTileEntity != null)
                brewingStandTileEntity.NotifyChangeInventoryTileEntity -= BrewingStandTileEntityOnNotifyChangeInventoryTileEntity;
        }

        public void Open(ISingleplayerTileEntity tileEntity, pBlockEntity pBlockEntity)
        {
            // The cast throws for entities that are not brewing stands, so only brewing stands may
            // be routed here.
            _brewingStandTileEntity = (ISingleplayerBrewingStandTileEntity) tileEntity;

            EventServiceFactory.SpecifyBrewingProcess(pBlockEntity, _brewingStandTileEntity, _toolsService);

            _brewingStandTileEntity.NotifyChangeInventoryTileEntity += BrewingStandTileEntityOnNotifyChangeInventoryTileEntity;

        }

        public IList<IReleasable> Release()
        {
            if( _brewingStandTileEntity!= null)
                Close(_brewingStandTileEntity);
            return new List<IReleasable>();
        }

        private void BrewingStandTileEntityOnNotifyChangeInventoryTileEntity(
            ISingleplayerTileEntityInventory singleplayerTileEntityInventory)
        {
            // This handler is attached only to brewing stands in Open, so the sender can be cast
            // back to one.
            var brewingStandTileEntity = (ISingleplayerBrewingStandTileEntity) singleplayerTileEntityInventory;
            var blockEntityUpdatedEvent = EventServiceFactory.CreateBlockEntityUpdatedEvent(pBlockEntityType.BrewingStand,
                brewingStandTileEntity.BlockPosition, brewingStandTileEntity.ChunkPosition);
            EventServiceFactory.SpecifyBrewingProcess(blockEntityUpdatedEvent, brewingStandTileEntity, _toolsService);
            EventServiceFactory.SpecifyInventory(blockEntityUpdatedEvent, brewingStandTileEntity);

            // Builds a 3-bit mask from slots 1 to 3, with slot 1 as the highest bit. Example:
            // slots 1 and 3 filled and slot 2 empty gives 1, then 2, then 5 (binary 101).
            var metadata = 0;
            for( var i = 1; i < 4; i++)
            {
                metadata <<= 1;
                if (brewingStandTileEntity.Inventory[i] != null)
                   metadata ^= 1;
            }
            // Type 117 is the id TileEntityService maps to Brewing, so putting it again with the
            // new metadata refreshes the block's own look along with the entity data.
            var block = new Model.Map.Block.BlockInfo
            {
                BlockData = (byte) metadata,
                blockType = 117,
                chunkX = (short)brewingStandTileEntity.ChunkPosition.X,
                chunkZ = (short)brewingStandTileEntity.ChunkPosition.Z,
                x = (short)brewingStandTileEntity.BlockPosition.X,
                y = (short)brewingStandTileEntity.BlockPosition.Y,
                z = (short)brewingStandTileEntity.BlockPosition.Z
            };
            // The block put is sent before the block-entity update.
            _processEventService.ProcessPutBlockEvent(block, 0);
            _processEventService.ProcessBlockEntityUpdatedEvent(blockEntityUpdatedEvent);
        }



    }
}
