/*
 * Forwards changes of any block entity that has an inventory. Open subscribes to the entity and
 * copies its current inventory into the initial message. Each change then sends an update with the
 * inventory plus empty furnace and brewing-stand parts. Close and Release detach the handler, and
 * only the inventory opened last is remembered for Release.
 */
using System.Collections.Generic;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Network;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.TileEntityProcessor
{
    public class InventoryEntityProcessor : ITileEntityProcessor
    {
        private readonly IProcessEventService _processEventService;
        private ISingleplayerTileEntityInventory _inventory;

        public InventoryEntityProcessor(IProcessEventService processEventService)
        {
            _processEventService = processEventService;
        }
        public IList<IReleasable> Release()
        {
            if(_inventory !=null)
                Close(_inventory);
            return new List<IReleasable>();
        }

        public void Close(ISingleplayerTileEntity tileEntity)
        {
            if (_inventory == tileEntity)
                _inventory = null;

            // The handler is detached from any inventory entity passed in, not only the remembered
            // one.
            var entityInventory = tileEntity as ISingleplayerTileEntityInventory;
            if (entityInventory != null)
                entityInventory.NotifyChangeInventoryTileEntity -= InventoryTileEntityOnNotifyChangeInventoryTileEntity;
        }

        public void Open(ISingleplayerTileEntity tileEntity, protocol.pBlockEntity pBlockEntity)
        {
            // The cast throws for entities without an inventory.
            _inventory = (ISingleplayerTileEntityInventory) tileEntity;
            _inventory.NotifyChangeInventoryTileEntity += InventoryTileEntityOnNotifyChangeInventoryTileEntity;
            EventServiceFactory.SpecifyInventory(pBlockEntity, _inventory);
        }


        private void InventoryTileEntityOnNotifyChangeInventoryTileEntity(
            ISingleplayerTileEntityInventory entityInventory)
        {
            // The entity's own Type is used, so the same processor serves every inventory-bearing
            // type.
            var pChangeEntity = EventServiceFactory.CreateBlockEntityUpdatedEvent(entityInventory.Type,
                entityInventory.BlockPosition, entityInventory.ChunkPosition);

            EventServiceFactory.SpecifyInventory(pChangeEntity, entityInventory);
            // Empty furnace and brewing-stand parts are attached to every update, whatever the
            // entity's type.
            pChangeEntity.furnace = new protocol.pFurnace();
            pChangeEntity.brewing_stand = new protocol.pBrewingStand();

            _processEventService.ProcessBlockEntityUpdatedEvent(pChangeEntity);
        }
    }
}
