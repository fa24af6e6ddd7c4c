/*
 * Applies bone meal to the targeted block, choosing a growth action by block id. Id 31 turns into
 * a flower or another plant, and ids 2 and 38 spread flowers and grass around them. Other ids
 * advance growth stages, grow huge mushrooms or trees through decorators, or stack id 83 upward.
 * TryApply collects the chunk positions touched and, when result is true, removes one item from
 * the held stack and sends an update for the current slot. Several branches report success even
 * when their random roll grows nothing, so the item is still used up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using static Planet.Model.Map.Block.Data.PoppyBlock;
using Planet.Model.Map.Item;
using Planet.Model.Singleplayer.Entity.Player;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Service.SinglePlayer;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
    /// <summary>
    /// This class applies bone meal: grows trees from saplings, huge mushrooms, crops, cocoa, flowers and grass, and sugarcane.
    /// </summary>
    class ApplyBoneMeal : ApplyToBlock
    {
        /// <summary>
        /// Supplies the flower, grass, huge mushroom and tree decorators, created on demand in the
        /// helper methods.
        /// </summary>
        private readonly IDecoratorFactory _decoratorFactory;

        public ApplyBoneMeal(ISingleplayerPutBlockService putBlockService,
                             ISingleplayerPlayerHolder singleplayerPlayerHolder,
                             IMap map,
                             IProcessEventService processEventService,
                             IItemStackFactory itemStackFactory,
                             IBlocksProcessService blocksProcessService, 
                             IDecoratorFactory decoratorFactory)
            : base(putBlockService, singleplayerPlayerHolder, map, processEventService, itemStackFactory, blocksProcessService)
        {
            _decoratorFactory = decoratorFactory;
        }

        public override bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition, out List<Vector2i> changedChunks)
        {
            changedChunks = new List<Vector2i>();
            var result = false;

            // Ids not matched by any branch leave result false, so no item is consumed.
            if (blockData.Id == 31) //grass
            {
                ApplyToGrass(localPos, chunkPosition);
                changedChunks.Add(chunkPosition);
                result = true;
            }
            
            else if (blockData.Id == 2 || blockData.Id == 38 /*poppy*/)
            {
                changedChunks.AddRange(ApplyToGround(localPos, chunkPosition));
                result = true;
            }
            else if (blockData.Id == 141 || blockData.Id == 59 || blockData.Id == 142 || blockData.Id == 105 || blockData.Id == 104)
            {
                // At stage 7 the block is fully grown: result stays false and the bone meal is
                // kept. Otherwise Random.Range(2, 5) adds 2 to 4 stages, clamped to 7; for
                // example, stage 5 plus 4 gives 9, stored as 7.
                if (blockData.Metadata != 7)
                {
                    BlocksProcessService.PutBlockData(blockData.Id, (byte)MathU.Clamp(blockData.Metadata + UnityEngine.Random.Range(2, 5), 0, 7), Chunk.ToWorldPosition(chunkPosition, localPos));
                    changedChunks.Add(chunkPosition);
                    result = true;
                }
            }
            else if (blockData.Id == 207)
            {
                // Stage 3 is the top here. Random.Range(0, 4) <= 2 succeeds three times in four;
                // result is true even on a miss, so the item is used up without growth.
                if (blockData.Metadata != 3)
                {
                    if (UnityEngine.Random.Range(0, 4) <= 2)
                    {
                        BlocksProcessService.PutBlockData(blockData.Id, (byte)MathU.Clamp(blockData.Metadata + 1, 0, 3), Chunk.ToWorldPosition(chunkPosition, localPos));
                        changedChunks.Add(chunkPosition);
                    }
                    result = true;
                }
            }

            else if (blockData.Id == 39 || blockData.Id == 40)
            {
                // A 40% roll here, then a 50% roll inside ApplyToMushroom, so a mushroom grows on
                // about 20% of uses; the item is consumed in every case.
                if (UnityEngine.Random.Range(0, 10) < 4)
                {
                    var mushrooms = ApplyToMushroom(blockData, localPos, chunkPosition);
                    if (mushrooms != null)
                    {
                        changedChunks.AddRange(mushrooms);
                    }
                }

                result = true;
            }

            else if (blockData.Id == 6)
            {
                // A 40% roll here times 46% inside ApplyToSapling gives about 18.4% per use; a
                // null list means nothing grew.
                if (UnityEngine.Random.Range(0, 10) < 4)
                {
                    var trees = ApplyToSapling(blockData, localPos, chunkPosition);
                    if (trees != null)
                    {
                        changedChunks.AddRange(trees);
                    }
                }

                result = true;
            }
            else if (blockData.Id == 83)
            {
                ApplyToSugarCane(localPos, chunkPosition);
                changedChunks.Add(chunkPosition);
                result = true;
            }

            // DecreaseItemCount acts on the held stack directly, and the event carries only the
            // current slot.
            if (result == true)
            {
                //update inventory of bonemeal
                var currentItem = SingleplayerPlayer.SingleplayerInventory.CurrentItem;
                currentItem.DecreaseItemCount(1);
                ProcessEventService.ProcessInventoryUpdatedEvent(new List<int> { SingleplayerPlayer.SingleplayerInventory.CurrentInventorySlot }, new List<protocol.pItemStack> { EventServiceFactory.CreatePItemStack(currentItem) });
            }
            return result;
        }

        /// <summary>
        /// One chance in eight places id 38 with a metadata picked uniformly over the PoppyMetadata
        /// values; otherwise the block becomes id 175 with metadata 2. The caller reports only the
        /// starting chunk.
        /// </summary>
        private void ApplyToGrass(Vector3i localPos, Vector2i chunkPosition)
        {
            if (UnityEngine.Random.Range(0, 8) == 0)
            {
                var metadata = UnityEngine.Random.Range(0, Enum.GetValues(typeof(PoppyMetadata)).Length); //random flower
                BlocksProcessService.PutBlockData(38, (byte)metadata, Chunk.ToWorldPosition(chunkPosition, localPos));
            }
            else
            {
                BlocksProcessService.PutBlockData(175, 2, Chunk.ToWorldPosition(chunkPosition, localPos));
            }
        }


        /// <summary>
        /// Scans a 9 by 9 square centred on the target over three layers, since y runs from -1 to
        /// height - 8 = 1. Each of those 243 positions is picked with chance 1 in 5, about 49 on
        /// average. A picked id 2 block with an empty block above gets, with equal odds, a flower
        /// or a grass decoration on that upper block. The chunk of every decorated spot is
        /// returned, so the same chunk can appear several times.
        /// </summary>
        private List<Vector2i> ApplyToGround(Vector3i localPos, Vector2i chunkPosition)
        {
            var blocksForUpdate = new List<Vector2i>();

            var startPosition = Chunk.ToWorldPosition(chunkPosition, localPos);
            const int height = 9;

            // as yields null if the factory returns another type; the null checks below then skip
            // that decoration.
            var flowerDecorator = _decoratorFactory.CreateDecorator(DecoratorType.Flower) as FlowerDecorator;
            var grassDecorator = _decoratorFactory.CreateDecorator(DecoratorType.Grass) as GrassDecorator;

            for (int y = -1; y <= height - 8; y++)
            {
                for (int x = -4; x <= 4; x++)
                {
                    for (int z = -4; z <= 4; z++)
                    {
                        if (UnityEngine.Random.Range(0, 5) == 0)
                        {
                            var newBlockPosition = new Vector3i(startPosition.X + x, startPosition.Y + y, startPosition.Z + z);
                            var blockData = Map.GetBlockData(newBlockPosition);

                            if (blockData.Id == 2)
                            {
                                var aboveBlock = Map.GetBlockData(newBlockPosition + Vector3i.Up);
                                if (aboveBlock.IsEmpty)
                                {
                                    if (UnityEngine.Random.Range(0, 2) == 0)
                                    {
                                        if (flowerDecorator != null)
                                        {
                                            flowerDecorator.Decorate(BlocksProcessService, Map,
                                                                     newBlockPosition + Vector3i.Up);
                                        }
                                    }
                                    else
                                    {
                                        if (grassDecorator != null)
                                        {
                                            grassDecorator.Decorate(BlocksProcessService, Map,
                                                                    newBlockPosition + Vector3i.Up);
                                        }
                                    }

                                    blocksForUpdate.Add(Chunk.ToChunkPosition(newBlockPosition));
                                }
                            }
                        }
                    }
                }
            }

            return blocksForUpdate;
        }

        /// <summary>
        /// Returns null on the inner miss, since Range(0, 10) &lt;= 4 hits only for 0 to 4, half
        /// the values. On a hit, the decorator grows from the target using the block's metadata,
        /// and each position it reports is mapped to its chunk.
        /// </summary>
        private List<Vector2i> ApplyToMushroom(BlockData blockData, Vector3i localPos, Vector2i chunkPosition)
        {
            if (UnityEngine.Random.Range(0, 10) <= 4)
            {
                var blocksForUpdate = new List<Vector2i>();

                var mushroomDecorator = _decoratorFactory.CreateDecorator(DecoratorType.HugeMushroom) as GrowingDecorator;
                var positions = mushroomDecorator.Decorate(BlocksProcessService, Map, Chunk.ToWorldPosition(chunkPosition, localPos), blockData.Metadata);

                foreach (var position in positions)
                {
                    blocksForUpdate.Add(Chunk.ToChunkPosition(position));
                }

                return blocksForUpdate;
            }

            return null;
        }

        private List<Vector2i> ApplyToSapling(BlockData blockData, Vector3i localPos, Vector2i chunkPosition)
        {
            // Range(0, 100) <= 45 hits for 46 of the 100 values.
            if (UnityEngine.Random.Range(0, 100) <= 45)
            {
                var blocksForUpdate = new List<Vector2i>();

                // The sapling metadata indexes TreesBiomeTypes to pick the decorator and is also
                // passed on to Decorate.
                var treeDecorator = _decoratorFactory.CreateDecorator(SaplingBlockDecorator.TreesBiomeTypes[blockData.Metadata]) as GrowingDecorator;
                var positions = treeDecorator.Decorate(BlocksProcessService, Map, Chunk.ToWorldPosition(chunkPosition, localPos), blockData.Metadata);

                foreach (var position in positions)
                {
                    blocksForUpdate.Add(Chunk.ToChunkPosition(position));
                }

                return blocksForUpdate;
            }

            return null;
        }

        /// <summary>
        /// Counts id 83 blocks from two below to two above the target. If there are fewer than 3,
        /// it walks up from the target for three positions, skipping id 83, stopping at the first
        /// other non-empty block and placing id 83 in empty ones. Example: a lone block at the
        /// target counts 1, so the two positions above it are filled, giving three.
        /// </summary>
        private void ApplyToSugarCane(Vector3i localPos, Vector2i chunkPosition)
        {
            int reedsHeight = 0;

            for (var i = -2; i <= 2; i++) //count the sugarcane from two blocks below to two blocks above the current sugarcane
            {
                if (Map.GetBlockData(Chunk.ToWorldPosition(chunkPosition, localPos.X, localPos.Y + i, localPos.Z)).Id == 83)
                {
                    // The test uses the value before the increment, so the loop breaks only once
                    // the count had already reached 3.
                    if (reedsHeight++ >= 3) //sugarcane should not be more than 3
                    {
                        break;
                    }
                }
            }

            if (reedsHeight < 3) //if less than 3
            {
                for (int i = 0; i < 3; i++) //will up place sugarcane
                {
                    Vector3i reedsPos = new Vector3i(localPos.X, localPos.Y + i, localPos.Z);
                    var reedsBlockData = Map.GetBlockData(Chunk.ToWorldPosition(chunkPosition, reedsPos));
                    if (reedsBlockData.Id != 83)
                    {
                        if (!reedsBlockData.IsEmpty)
                        {
                            break;
                        }
                        BlocksProcessService.PutBlockData(83, 0, Chunk.ToWorldPosition(chunkPosition, reedsPos));
                        // Same post-increment test: a block is placed first, and the loop stops if
                        // the count was already 3 before it.
                        if (reedsHeight++ >= 3)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
