/*
 * Handles what follows a block placement in singleplayer and creates dropped items. PutBlock
 * registers the block's tile entity if it has one, queues the block for ticking, checks the cell
 * below for falling blocks, and lets the block's decorator react. Initialize must supply the
 * decorator set before PutBlock runs. Dropped items go through entity physics at the block's
 * center, and drops from a block are made on the main thread.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity;
using Planet.Model.Singleplayer.Map;
using Planet.Model.Singleplayer.TileEntity;
using Planet.Service.Singleplayer;
using Planet.Service.Singleplayer.Physics;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;
using UnityEngine;
using Planet.Controller;
using Planet.Enums.Thread;
using protocol;
using Uniject.Interface;

namespace Planet.Service.SinglePlayer
{
	public class SingleplayerPutBlockService : ISingleplayerPutBlockService
	{
		private readonly IItemStackFactory _itemStackFactory;
		private readonly IMap _map;
		private readonly ITickBlocksService _tickBlocksService;
		private readonly ITileEntityService _tileEntityService;
		private readonly IEntityPhysicsService _entityPhysicsService;
		private readonly ISingleplayerFallingBlocksService _fallingBlocksService;
		private IBlockDecoratorSet _decoratorSet;
		private readonly IThreadController _threadController;
		/// <summary>
		/// This moves an item from the block corner to its center; for example, block (3,10,5)
		/// yields (3.5,10.5,5.5).
		/// </summary>
		private readonly Vector3 _mapEntityOffset = new Vector3(0.5f, 0.5f, 0.5f);

		public SingleplayerPutBlockService(
			IMap map, IItemStackFactory itemStackFactory, ITileEntityService tileEntityService, ITickBlocksService tickBlocksService,
			IEntityPhysicsService entityPhysicsService, ISingleplayerFallingBlocksService fallingBlocksService, IThreadController threadController)
		{
			_map = map;
			_itemStackFactory = itemStackFactory;
			_tileEntityService = tileEntityService;
			_tickBlocksService = tickBlocksService;
			_entityPhysicsService = entityPhysicsService;
			_fallingBlocksService = fallingBlocksService;
			_threadController = threadController;
		}

		public void Initialize(IBlockDecoratorSet decoratorSet)
		{
			_decoratorSet = decoratorSet;
		}

		public ISingleplayerDroppableItem CreateDroppableItem(Vector3 blockPos, int itemId, byte stackSize, int itemDamage = 0)
		{
			return CreateDroppableItem(blockPos, _itemStackFactory.CreateItemStack(itemId, stackSize, itemDamage));
		}

		public ISingleplayerDroppableItem CreateDroppableItem(Vector3 blockPos, ItemStack itemStack)
		{
			return _entityPhysicsService.CreateDroppableItem(itemStack, blockPos + _mapEntityOffset);
		}

		public void CreateDroppableItemFromBlock(Vector3i blockPos, BlockDecorator blockDecorator)
		{
			// The block is read when the main-thread task runs, so the drop matches the block at
			// that moment.
			_threadController.AddTaskToMainThread(() =>
			{
				BlockData blockData = _map.GetBlockData(blockPos);
				// Nothing drops for an empty cell, a missing decorator, or a material that needs a
				// tool.
				if (blockData.Id == 0 || blockDecorator == null || blockDecorator.Block.Material.RequiresTool) return;
				List<pItemStack> items = blockDecorator.GetDropBlocks(blockData.Metadata);
				if (items == null) return;
				for (int i = 0; i < items.Count; i++)
				{
					// Each returned stack becomes its own droppable item, with its size cast to
					// byte.
					CreateDroppableItem((Vector3)blockPos, items[i].item.type, (byte)items[i].size, items[i].item.metadata);
				}
			}, true);
		}

		public void CheckFallingBlocks(Vector3i worldPosition)
		{
			_fallingBlocksService.CheckRemovedBlock(worldPosition);
		}

		public void RemoveBlockWithTick(Vector3i worldPosition, bool updateNearBlocks = false)
		{
			_tickBlocksService.RemoveBlockWithTick(worldPosition, updateNearBlocks);
		}

		public void AddBlockWithTick(Vector3i worldPosition)
		{
			_tickBlocksService.AddBlockWithTick(worldPosition, true);
		}

		public void PutBlock(Vector2i chunkPos, Vector3i localPos, byte itemId)
		{
			// Either the decorator or the tile entity may be null for an id that has none.
			BlockDecorator decorator = _decoratorSet[itemId];
			ISingleplayerTileEntity tileEntity = _tileEntityService.CreateTileEntity(itemId);
			Vector3i worldPosition = Chunk.ToWorldPosition(chunkPos, localPos);
			// This is the cell directly below the placed block.
			Vector3i addBlockPosition = worldPosition + Vector3i.Down;

			if (tileEntity != null)
			{
				_tileEntityService.Add(tileEntity, chunkPos, localPos);
				// A new cauldron has its data set to (0,0) right after it is registered.
				if (tileEntity.Type == pBlockEntityType.SingleplayerCauldron)
				{
					((SingleplayerCauldronTileEntity)tileEntity).ChangeData(0, 0);
				}
			}

			//if block was added it most likely means that lava and water flows are changed
			AddBlockWithTick(worldPosition);
			// The falling-block check runs on the cell below only when that cell is empty.
			if (_map.GetBlockData(addBlockPosition).IsEmpty) CheckFallingBlocks(addBlockPosition);
			if(decorator != null)
				decorator.OnPutBlock(worldPosition);
		}

		public IList<IReleasable> Release()
		{
			// The service owns nothing that needs releasing.
			return new List<IReleasable>();
		}
	}
}
