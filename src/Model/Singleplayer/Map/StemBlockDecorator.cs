/*
 * Ages a stem block on random ticks and, once it is fully grown, places the block id given to the
 * constructor beside it. UpdateTick needs light of at least 9 and then passes two random checks;
 * the second is weighted by GetGrowRate, which scores the ground under the stem and nearby
 * same-type stems. Below MaxAge, the age in metadata rises by one. At MaxAge, a neighbouring block
 * is placed on a random free side over an allowed ground block, unless one is already adjacent.
 * GetDropBlocks gives the first drop entry always and the rest only at full age.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;
using ProtoBuf;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
    public class StemBlockDecorator : BlockDecorator, IBlockDynamic
    {
        private readonly IMap _map;
        private readonly ISunLightService _sunLightService;
        private readonly IBlocksProcessService _blocksProcessService;
        private readonly IBlockDecoratorSet _blockSet;

        /// <summary>
        /// Block placed next to a full-grown stem; its presence on any horizontal side blocks
        /// further placement.
        /// </summary>
        private readonly byte _blockId;

        public StemBlockDecorator(IMap map, ISunLightService sunLightService, 
            IBlocksProcessService blocksProcessService, 
            IBlockDecoratorSet blockSet, byte blockId)
        {
            _map = map;
            _sunLightService = sunLightService;
            _blocksProcessService = blocksProcessService;
            _blockSet = blockSet;

            _blockId = blockId;
        }
        public IEnumerable<Vector3i> UpdateTick(Vector3i pos, bool isSurvival)
        {
            var data = _map.GetBlockData(pos);
            // Light is the larger of sky light shifted by the sun offset (floored at 0) and block
            // light. Example: sky 12 with offset -5 gives 7, block light 10 gives 10, so the 9
            // threshold passes.
            float lightLevelf = Mathf.Max(0.0f, (float)data.SkyLight + _sunLightService.CurrentLightLevelOffset);
            lightLevelf = Mathf.Max(lightLevelf, data.BlockLight);
            var metadata = data.Metadata;

            if (lightLevelf < 9.0f)
            {
                return null;
            }
            if (Random.Next(0, 100) != 0)
            {
                return null;
            }

            var growRate = GetGrowRate(_map, pos, _blockSet);
            // Chance is 1 in (int)(25 / growRate) + 1. Example: growRate 5 gives 25 / 5 = 5, so 1
            // in 6. Once past the 1-in-100 check, the position is returned even when this roll
            // fails and nothing changed.
            if (Random.Next(0, (int)(25.0f / growRate) + 1) == 0)
            {
                // Ages 0 to 6 only grow older; at age 7 (MaxAge), the stem tries to place a block
                // instead.
                if ((byte)(metadata + 1) > MaxAge)
                {
                    foreach (var direction in Vector3i.HorizontalDirections)
                    {
                        var neigborId = _map.GetBlockData(pos + direction).Id;
                        if (neigborId == _blockId)
                        {
                            return null;
                        }
                    }

                    var randomDirection = Vector3i.HorizontalDirections[Random.Next(Vector3i.HorizontalDirections.Length)];
                    // The placed block's metadata comes from its own block type, given the
                    // cardinal direction matching the chosen side.
                    BlockMetadata metadataGrow =
                        _blockSet[_blockId].Block.GetMetadata(DirectionToCardinalDirection(randomDirection), _map,
                            Vector3i.Zero);
                    var downBlock = _map.GetBlockData(pos + randomDirection + Vector3i.Down);
                    // The side must be empty, and the block below it must have one of three listed
                    // ids.
                    if (_map.GetBlockData(pos + randomDirection).IsEmpty)
                    {
                        if (downBlock.Id == 60 || downBlock.Id == 3 ||
                            downBlock.Id == 31)
                        {
                            _blocksProcessService.PutBlockData(_blockId, metadataGrow.DataLo, pos + randomDirection);
                        }
                    }
                }
                else
                {
                    // Keeps the block id and raises only the age, for example from 3 to 4.
                    _blocksProcessService.PutBlockData((byte)data.Id, (byte)(metadata + 1), pos);
                }
            }

            return new[] { pos };
        }

        /// <summary>
        /// Maps Forward to South, Back to North, Left to East and Right to West; any other vector
        /// falls back to North.
        /// </summary>
        private CardinalDirections DirectionToCardinalDirection(Vector3i horizontalDirection)
        {
            if (horizontalDirection == Vector3i.Forward)
            {
                return CardinalDirections.South;
            }
            if (horizontalDirection == Vector3i.Back)
            {
                return CardinalDirections.North;
            }
            if (horizontalDirection == Vector3i.Left)
            {
                return CardinalDirections.East;
            }
            if (horizontalDirection == Vector3i.Right)
            {
                return CardinalDirections.West;
            }

            return CardinalDirections.North;
        }

        /// <summary>
        /// Also used as a bit mask in GetDropBlocks, so an override changes both growth length and
        /// the full-age test.
        /// </summary>
        protected virtual int MaxAge
        {
            get { return 7; }
        }

        /// <summary>
        /// Starts at 1 and adds a score for each of the 9 cells one level below: 1 if the block set
        /// has a decorator for it, 3 if that decorator reports the cell fertile, quartered for the
        /// 8 outer cells. Example: all fertile gives 1 + 3 + 8 × 0.75 = 10. The flags compare
        /// against this decorator's own Block.Id.
        /// </summary>
        private float GetGrowRate(IMap map, Vector3i pos, IBlockDecoratorSet blockSet)
        {
            float growRate = 1.0f;
            int stemUpId = map.GetBlockData(pos.X, pos.Y, pos.Z - 1).Id;
            int stemDownId = map.GetBlockData(pos.X, pos.Y, pos.Z + 1).Id;
            int stemLeftId = map.GetBlockData(pos.X - 1, pos.Y, pos.Z).Id;
            int stemRightId = map.GetBlockData(pos.X + 1, pos.Y, pos.Z).Id;
            int stemDownLeftId = map.GetBlockData(pos.X - 1, pos.Y, pos.Z - 1).Id;
            int stemDownRightId = map.GetBlockData(pos.X + 1, pos.Y, pos.Z - 1).Id;
            int stemUpRightId = map.GetBlockData(pos.X + 1, pos.Y, pos.Z + 1).Id;
            int stemUpLeftId = map.GetBlockData(pos.X - 1, pos.Y, pos.Z + 1).Id;
            bool flag1 = stemLeftId == Block.Id || stemRightId == Block.Id;
            bool flag2 = stemUpId == Block.Id || stemDownId == Block.Id;
            bool flag3 = stemDownLeftId == Block.Id || stemDownRightId == Block.Id || stemUpRightId == Block.Id ||
                         stemUpLeftId == Block.Id;
            for (int directionX = pos.X - 1; directionX <= pos.X + 1; ++directionX)
            {
                for (int directionZ = pos.Z - 1; directionZ <= pos.Z + 1; ++directionZ)
                {
                    int blockId = map.GetBlockData(directionX, pos.Y - 1, directionZ).Id;
                    float localGrowRate = 0.0f;
                    BlockDecorator neigborBlockDecorator = blockSet[blockId];
                    if (neigborBlockDecorator != null)
                    {
                        localGrowRate = 1.0f;
                        if (neigborBlockDecorator.IsFertile(map, directionX, pos.Y - 1, directionZ))
                        {
                            localGrowRate = 3.0f;
                        }
                    }
                    if (directionX != pos.X || directionZ != pos.Z)
                    {
                        localGrowRate *= 0.25f;
                    }

                    growRate += localGrowRate;
                }
            }
            
            // && binds tighter than ||, so the rate is halved when a diagonal neighbour matches,
            // or when both an X-side and a Z-side neighbour match; 10 would become 5.
            if (flag3 || flag1 && flag2)
            {
                growRate *= 0.5f;
            }

            return growRate;
        }

        public override List<pItemStack> GetDropBlocks(byte blockMetadata)
        {
            List<pItemStack> drop = new List<pItemStack>();
            AddDropItem(drop, DropsData[0], 0);
            // With MaxAge 7, this requires the low three bits to be set: metadata 7 or 15
            // qualifies, but 6 does not.
            if ((blockMetadata & MaxAge) == MaxAge)
            {
                for (int i = 1; i < DropsData.Length; i++)
                {
                    AddDropItem(drop, DropsData[i], 0);
                }
            }
            return drop;
        }
    }
}
