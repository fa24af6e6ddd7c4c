/*
 * Handles using an empty or filled bucket on the map, where _containerId 0 means empty. Use checks
 * the hit block for id 118 first, then may play a sound, then fills an empty bucket from a fluid
 * with metadata 0, and finally lets a filled bucket act on a block whose id is in
 * _replaceBlockIdByWater. Every change is delegated to ApplyItemToBlock, and the method always
 * returns true.
 */
using System.Collections.Generic;
using Planet.Controller.Audio;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemBucket : Item
    {
        private readonly short _containerId;
        private readonly IAudioController _audioController;

        /// <summary>
        /// Block ids a filled bucket may act on; searched with a linear Contains.
        /// </summary>
        private readonly List<byte> _replaceBlockIdByWater = new List<byte>
        {
            0,
            51,
            37,
            38,
            39,
            40,
            105,
            104,
            106,
            50,
            6,
            78,
            31,
            32,
            30,
            59,
            111,
            142,
            141,
            175,
            207
        }; 
 
        public ItemBucket(short id, short containerId, byte maxStackSize = 1) : base(id)
        {
            _containerId = containerId;
            MaxStackSize = maxStackSize;
        }

        /// <summary>
        /// Only this constructor sets the audio controller; buckets built with the other one never
        /// play the sound.
        /// </summary>
        public ItemBucket(short id, short containerId, byte maxStackSize, IAudioController audioController) : this(id, containerId, maxStackSize)
        {
            _audioController = audioController;
        }

        public bool IsEmpty
        {
            get { return _containerId == 0; }
        }

        public override bool Use(ItemStack itemStack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map, IBlockDataFactory blockDataFactory,
                                 IPlayerController playerController, IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            var blockData = map.GetBlockData(position);
            var hitPositionBlockData  = map.GetBlockData(hitPosition);
            if (hitPositionBlockData.Id == 118)
            {
                // An empty bucket acts only on metadata 3; a bucket holding container 8 acts on
                // any other metadata. The method returns true even when neither applies.
                if ((IsEmpty && hitPositionBlockData.Metadata == 3) || (!IsEmpty && _containerId == 8 && hitPositionBlockData.Metadata != 3))
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(),  hitPositionBlockData.ToTDL());
                }
                return true;
            }
            if (blockData.Id == 51 && !IsEmpty && _containerId == 8 && _audioController != null)
            {
                _audioController.PlayFireExtinguishing(hitPosition);
            }
            // Only a fluid with metadata 0 fills an empty bucket.
            if (IsEmpty && blockData.IsFluid && blockData.Metadata == 0)
            {
                blocksProcessService.ApplyItemToBlock(position, itemStack.ToPItem(), blockData.ToTDL());
                return true;
            }
            if (!IsEmpty)
            {
                // The hit block is tried before the block at position, so at most one of them is
                // changed.
                if (_replaceBlockIdByWater.Contains(hitPositionBlockData.Id))
                {
                    blocksProcessService.ApplyItemToBlock(hitPosition, itemStack.ToPItem(), hitPositionBlockData.ToTDL());
                }
                else if (_replaceBlockIdByWater.Contains(blockData.Id)) 
                {
                    blocksProcessService.ApplyItemToBlock(position, itemStack.ToPItem(), blockData.ToTDL());
                }
            }
            return true;
        }
    }
}
