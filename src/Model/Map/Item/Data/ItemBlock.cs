/*
 * Wraps one entry of the injected block set as an inventory item: most properties and methods look
 * up _blockSet[BlockId] and forward to that block, converting short metadata to byte on the way.
 * Hand-view offsets, rotation, dropped offset and the tool mesh branch on whether the block is a
 * cube or flat. Use places the held block after checking placement, orientation and the player's
 * collision box, then hands the write to the blocks process service.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemBlock : Item
    {
        private readonly IBlockSet _blockSet;

        public ItemBlock(short id, IBlockSet blockSet) : base(id)
        {
            _blockSet = blockSet;
            // Marks the item as a block; the wall, fence and fence gate subclasses reset this to
            // false after this constructor runs.
            IsBlock = true;
        }

        public override BlockType BlockType
        {
            get { return _blockSet[BlockId].IsCube ? BlockType.Cube : BlockType.Flat; }
        }

        public override ItemCategory ItemCategory
        {
            get { return _blockSet[BlockId].ItemCategory; }
        }

        public override bool IsTransparency
        {
            get { return _blockSet[BlockId].Material.IsTransparent; }
        }

        public override bool IsValidMetadata(short metadata)
        {
            return _blockSet[BlockId].IsValidMetadata(metadata);
        }

        public override string GetName(short metadata = 0)
        {
            // The short metadata is truncated to a byte, so 300 becomes 44 before the block sees
            // it.
            return _blockSet[BlockId].GetName((byte)metadata);
        }

        public override Rect GetPreviewFace(CubeFace cubeFace, short metaData = 0)
        {
            return _blockSet[BlockId].GetPreviewFace(cubeFace, (byte)metaData);
        }

        public override Rect GetFace(short metaData = 0)
        {
            // Uses the block's front preview face as the flat item icon.
            return _blockSet[BlockId].GetPreviewFace(CubeFace.Front, (byte)metaData);
        }

        public override Vector3 DroppableItemScale
        {
            get
            {
                return _blockSet[BlockId].DroppableItemScale;
            }
        }

        public override int SubItemsCount
        {
            get
            {
                return _blockSet[BlockId].SubBlocksCount;
            }
        }

        public override Vector3 HandViewItemCorrectionPosition
        {
            get { return BlockType == BlockType.Cube ? new Vector3(-0.5f, -0.5f, -0.5f) : base.HandViewItemCorrectionPosition; }
        }

        public override Vector3 HandViewItemCorrectionRotate
        {
            get { return BlockType == BlockType.Flat ? base.HandViewItemCorrectionRotate : Vector3.zero; }
        }

        /// <summary>
        /// Returns false when the block cannot go against the hit face or would overlap the player;
        /// otherwise writes it at position and returns true.
        /// </summary>
        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            if (!blockInHand.CanBePlaced(map, side, hitPosition))
            {
                return false;
            }

            // Orientation comes from the player's facing for player-relative blocks and from the
            // clicked side otherwise; item damage is cast to byte, so 257 becomes 1.
            var metadata = blockInHand.GetMetadata(blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side, map, hitPosition, (byte)itemStack.ItemDamage);
            var blockData = blockDataFactory.CreateBlockData(blockInHand, 0);
            // Only the low part of the computed metadata is stored, and the collision box below is
            // built from that data.
            blockData.Data = metadata.DataLo;
            var blockBoundingBox = blockInHand.GetCollisionBoundingBox(blockData, position.X, position.Y, position.Z, map);
            // A null box skips the overlap test, so a block without a collision box can be placed
            // where the player stands.
            if (blockBoundingBox != null && playerController.BoundingBoxIntersectWith(blockBoundingBox))
            {
                return false;
            }
            blocksProcessService.PutBlockData(blockInHand.Id, blockData.Data, position, true);
            return true;
        }

        public override Vector3 DroppableItemOffset
        {
            get { return BlockType == BlockType.Cube ? new Vector3(-0.5f, 0.9f, -0.5f) : new Vector3(0,0.9f,0); }
        }

        public override IMeshData BuildTool(IItemBuilder itemBuilder, short metaData = 0, int rgb = 0)
        {
            // Flat blocks reuse the base item mesh; cubes build their mesh from the block
            // definition.
            return BlockType == BlockType.Flat ? base.BuildTool(itemBuilder, metaData, rgb) : _blockSet[BlockId].BuildTool((byte)metaData);
        }

        public override void UpdateLocalization()
        {
            _blockSet[BlockId].UpdateLocalization();
        }
    }
}
