/*
 * Moves liquid on block ticks. UpdateTick runs UpdateLiquid, which removes or weakens blocks that
 * lost their feed, and otherwise either pours straight down or spreads sideways. Sideways spread
 * is a breadth-first search over same-height neighbours (CalculateSpread) that records each
 * reached cell's level and predecessor, and marks cells with a replaceable block beneath as
 * drains. GetDirections walks back from the nearest drain to pick the first step, so liquid heads
 * toward a nearby drop instead of flooding all four sides. The search state lives in instance
 * fields reused by every call, so calls must not overlap.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Singleplayer.Map;
using Planet.Service.Map;
using Planet.Service.SinglePlayer;
using Planet.Service.Singleplayer.TickBlocksService;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Singleplayer.Map
{
    public abstract class LiquidBlockDecorator : BlockDecorator, IBlockDynamic
    {
        protected readonly Model.Map.IMap Map;
        protected readonly IBlocksProcessService BlocksProcessService;
        protected readonly ITickBlocksService TickBlocksService;
        /// <summary>
        /// Highest (weakest) level: a block at this level with no feed is removed rather than
        /// weakened, and it never spreads sideways.
        /// </summary>
        protected int MaxDistance = 7;

        /// <summary>
        /// Drains at this path distance or closer steer the flow and also shorten the search limit;
        /// farther drains leave the flow going in all four directions.
        /// </summary>
        private const int DirectFlowDistance = 5;

        /// <summary>
        /// Block ids the liquid may overwrite; the constructor adds this liquid's own two ids, and
        /// IsCanReplace also accepts any PlantBlock.
        /// </summary>
        private readonly HashSet<byte> _replacebleBlockIds = new HashSet<byte> 
        {
            0, 51, 78, 50, 132, 66, 55, 8, 9, 10, 11
        };

        private readonly Queue<Vector3i> _queue = new Queue<Vector3i>();
        /// <summary>
        /// Cells reached by the current search, each mapped to its path level and the cell it was
        /// reached from; seeded with the start cell before CalculateSpread runs.
        /// </summary>
        private readonly Dictionary<Vector3i, PathData> _liquidSpread = new Dictionary<Vector3i, PathData>();
        /// <summary>
        /// Reached cells that have a replaceable block below; they are recorded but not expanded
        /// further.
        /// </summary>
        private readonly Dictionary<Vector3i, PathData> _drains = new Dictionary<Vector3i, PathData>();
        /// <summary>
        /// Reused result list for GetDirections when drains steer the flow.
        /// </summary>
        private readonly List<Vector2i> _neighbourDirections = new List<Vector2i>(4);

        /// <summary>
        /// Cleared at the start of each sideways spread and returned directly as the result, so the
        /// next spread overwrites what an earlier caller received.
        /// </summary>
        protected readonly HashSet<Vector3i> BuiltLiquidPositions = new HashSet<Vector3i>();

        /// <summary>
        /// Get id from blockContent for current decorator
        /// </summary>
        protected abstract byte LiquidId { get; }

        /// <summary>
        /// Get id from blockContent for current decorator
        /// </summary>
        protected abstract byte StillLiquidId { get; }


        private readonly ISingleplayerPutBlockService _putBlockService;
        private readonly IBlockDecoratorSet _blockSet;


        protected LiquidBlockDecorator(Model.Map.IMap map, IBlocksProcessService blocksProcessService,
        ITickBlocksService tickBlocksService, ISingleplayerPutBlockService putBlockService,
        IBlockDecoratorSet blockSet)
        {
            Map = map;
            BlocksProcessService = blocksProcessService;
            TickBlocksService = tickBlocksService;
            _putBlockService = putBlockService;
            _blockSet = blockSet;

            // LiquidId and StillLiquidId are read here, before a subclass constructor body runs,
            // so they must not depend on subclass fields.
            if (!_replacebleBlockIds.Contains(LiquidId))
            {
                _replacebleBlockIds.Add(LiquidId);
            }

            if (!_replacebleBlockIds.Contains(StillLiquidId))
            {
                _replacebleBlockIds.Add(StillLiquidId);
            }
        }

        /// <summary>
        /// If UpdateLiquid changed nothing (null or empty) and the block is still this liquid, it
        /// is rewritten with the still id, keeping level, data and light, and the position is
        /// reported. A block that is no longer this liquid yields an empty sequence.
        /// </summary>
        public IEnumerable<Vector3i> UpdateTick(Vector3i worldPos, bool isSurvival)
        {
            var result = UpdateLiquid(worldPos, isSurvival);

            if (result == null || result.Count() == 0)
            {
                BlockData blockData = Map.GetBlockData(worldPos);
                if (blockData.Id != LiquidId && blockData.Id != StillLiquidId)
                {
                    return Enumerable.Empty<Vector3i>();
                }

                var replacedBlockData = new BlockData(StillLiquidId,
                    (byte) blockData.Data, blockData.SkyLight, blockData.BlockLight);

                Map.SetBlockData(replacedBlockData, worldPos);
                return new[] {worldPos};
            }

            return result;
        }

        /// <summary>
        /// Use for updating liquid block
        /// Return positions for updating it neighbours
        /// Return null if has no updated liquid block on method end
        /// </summary>
        protected virtual IEnumerable<Vector3i> UpdateLiquid(Vector3i worldPos, bool isSurvival)
        {
            BlockData data = Map.GetBlockData(worldPos);
            if (data.Id != LiquidId && data.Id != StillLiquidId)
            {
                return null;
            }

            // A non-source block with no feeding side neighbour dries up: at MaxDistance it is
            // removed, otherwise its level number rises by one. Either way, neighbours are
            // scheduled so they can react.
            if (!IsSource(ref data) && !IsHasLocalSource(worldPos))
            {
                if (data.Metadata == MaxDistance)
                {
                    BlocksProcessService.RemoveBlockData(worldPos, false);
                }
                else
                {
                    DecreaseLiquidLevel(data, worldPos);
                }

                TickBlocksService.UpdateNearBlocks(worldPos);
                return new[] {worldPos};
            }

            // Level 8, which Drain writes below a pouring block, needs this liquid directly above.
            // Without it, the block becomes level 1 if a side neighbour feeds it (8 + 1 wraps to
            // 1), else it is removed.
            if (data.Metadata == 8 && !IsHasWaterfallSource(worldPos))
            {
                if (IsHasLocalSource(worldPos))
                {
                    DecreaseLiquidLevel(data, worldPos);
                }
                else
                {
                    BlocksProcessService.RemoveBlockData(worldPos, false);
                }

                TickBlocksService.UpdateNearBlocks(worldPos);
                return new[] {worldPos};
            }

            return BuildNeighbourLiquidBlocks(worldPos, isSurvival);
        }

        /// <summary>
        /// Rewrites the block as flowing liquid one level weaker: level 3 becomes 4, and 8 wraps to
        /// 1.
        /// </summary>
        protected void DecreaseLiquidLevel(BlockData blockData, Vector3i worldPos)
        {
            var oldObjectId = (byte) ((blockData.Metadata + 1) % 8);
            BlocksProcessService.PutBlockData(LiquidId, oldObjectId, worldPos, false);
        }

        /// <summary>
        /// A side neighbour feeds this cell if it has id 255, or is this liquid and either a source
        /// or one level stronger. Example: a cell at level 4 is fed by a neighbour at level 3 but
        /// not by one at level 4.
        /// </summary>
        private bool IsHasLocalSource(Vector3i worldPos)
        {
            var curBlockData = Map.GetBlockData(worldPos);
            foreach (var direction in Vector2i.Directions)
            {
                var directionPosition = new Vector3i(worldPos.X + direction.X,
                    worldPos.Y, worldPos.Z + direction.Z);
                var directionId = Map.GetBlockData(directionPosition);
                if (directionId.Id == 255)
                {
                    return true;
                }

                if (directionId.Id == LiquidId || directionId.Id == StillLiquidId)
                {
                    if (IsSource(ref directionId) || directionId.Metadata == curBlockData.Metadata - 1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsHasWaterfallSource(Vector3i pos)
        {
            var blockData = Map.GetBlockData(pos + Vector3i.Up);
            return blockData.Id == LiquidId || blockData.Id == StillLiquidId;
        }

        /// <summary>
        /// Levels 0 and 8 both count as sources, since only the metadata modulo 8 is checked.
        /// </summary>
        private bool IsSource(ref BlockData blockData)
        {
            return (blockData.Id == LiquidId || blockData.Id == StillLiquidId) && blockData.Metadata % 8 == 0;
        }

        /// <summary>
        /// Pouring down takes priority: a replaceable, non-source block below receives the liquid
        /// and sideways spread is skipped; a source of this liquid below stops all flow. Otherwise
        /// the search picks directions and each chosen neighbour is filled one level weaker.
        /// </summary>
        private IEnumerable<Vector3i> BuildNeighbourLiquidBlocks(Vector3i worldPos, bool isSurvival)
        {
            BlockData blockData = Map.GetBlockData(worldPos);

            Vector3i downPos = worldPos + Vector3i.Down;
            BlockData downBlockData = Map.GetBlockData(downPos);
            if (IsCanReplace(downBlockData.Id))
            {
                if (!IsSource(ref downBlockData))
                {
                    return Drain(blockData, downBlockData, downPos);
                }

                return null;
            }

            if (blockData.Metadata == MaxDistance)
            {
                return null;
            }

            _liquidSpread.Clear();
            // Seeding with the current level makes every path distance equal the level the liquid
            // would have at that cell.
            _liquidSpread.Add(worldPos, new PathData(blockData.Metadata, worldPos));

            CalculateSpread(worldPos);
            var directions = GetDirections(worldPos, _drains, _liquidSpread);

            BuiltLiquidPositions.Clear();
            for (int i = 0; i < directions.Count; i++)
            {
                var direction = directions[i];
                var directionPosition = new Vector3i(worldPos.X + direction.X, worldPos.Y, worldPos.Z + direction.Z);
                var directionBlockData = Map.GetBlockData(directionPosition);

                // Example: a source at 0 becomes 1, and a poured block at 8 also spreads as 1;
                // level 7 never reaches here because of the MaxDistance check above.
                int newLiquidLevel = (blockData.Metadata + 1) % 8;

                if (!IsCanReplace(directionBlockData.Id))
                {
                    continue;
                }
                
                if (directionBlockData.Id != LiquidId && directionBlockData.Id != StillLiquidId)
                {
                    ReplaceBlock(blockData, directionBlockData, directionPosition, newLiquidLevel, isSurvival);
                }
                else if (!IsSource(ref directionBlockData) && newLiquidLevel < directionBlockData.Metadata)
                {
                    ReplaceBlock(blockData, directionBlockData, directionPosition, newLiquidLevel, isSurvival);
                }
            }

            return BuiltLiquidPositions;
        }

        /// <summary>
        /// Writes flowing liquid at level 8 below; only the drain position is reported as changed.
        /// </summary>
        protected virtual IEnumerable<Vector3i> Drain(BlockData currentBlock, BlockData nearBlock, Vector3i drainPos)
        {
            BlocksProcessService.PutBlockData(LiquidId, 8, drainPos, false);
            return new[] {drainPos};
        }

        /// <summary>
        /// In survival, the replaced block is dropped as an item through its own decorator before
        /// removal. Every filled position is added to BuiltLiquidPositions, which becomes the
        /// spread's result.
        /// </summary>
        protected virtual void ReplaceBlock(BlockData currentBlock, BlockData nearBlock, Vector3i nearPos,
        int newBlockMetaData, bool isSurvival)
        {
            if (isSurvival)
            {
                var nearBlockDecorator = _blockSet[nearBlock.Id];
                _putBlockService.CreateDroppableItemFromBlock(nearPos, nearBlockDecorator);
            }

            BlocksProcessService.RemoveBlockData(nearPos, false);
            BlocksProcessService.PutBlockData(LiquidId, (byte) newBlockMetaData, nearPos, false);
            BuiltLiquidPositions.Add(nearPos);
        }

        /// <summary>
        /// The limit starts at MaxDistance. A neighbour is entered once, only if it is empty, or is
        /// neither solid nor a different liquid, and only if its path level is within the limit.
        /// Example: starting at level 3, a drain two steps away has distance 5, which is within
        /// DirectFlowDistance, so the limit drops to 5 and cells at 6 or 7 are no longer added.
        /// </summary>
        private void CalculateSpread(Vector3i worldPos)
        {
            int distance = MaxDistance;

            _drains.Clear();
            _queue.Clear();
            _queue.Enqueue(worldPos);

            while (_queue.Count != 0)
            {
                Vector3i current = _queue.Dequeue();
                for (int i = 0; i < Vector2i.Directions.Length; i++)
                {
                    Vector2i direction = Vector2i.Directions[i];
                    var directionPos = new Vector3i(current.X + direction.X, current.Y, current.Z + direction.Z);
                    // The modulo makes a start level of 8 count as 0, so neighbours of a poured
                    // block begin at 1.
                    var newPath = new PathData(_liquidSpread[current].Distance % 8 + 1, current);

                    BlockData directionBlockData = Map.GetBlockData(directionPos);
                    var directionBlock = Map.GetBlock(directionBlockData.Id);

                    if (!_liquidSpread.ContainsKey(directionPos))
                    {
                        bool isNotSolidNotLiquid = directionBlock == null
                            || !directionBlock.IsSolid
                            && (!directionBlock.Material.IsLiquid ||
                                (LiquidId == directionBlock.Id
                                    || StillLiquidId == directionBlock.Id));

                        if (isNotSolidNotLiquid && newPath.Distance <= distance)
                        {
                            _liquidSpread.Add(directionPos, newPath);
                            Vector3i downDirection = directionPos + Vector3i.Down;
                            BlockData downDirectionBlockData = Map.GetBlockData(downDirection);
                            // A cell counts as a drain only if it is not itself a source of this
                            // liquid; non-drain cells are queued so the search keeps going past
                            // them.
                            if (IsCanReplace(downDirectionBlockData.Id) && !IsSource(ref directionBlockData))
                            {
                                _drains.Add(directionPos, newPath);
                                if (newPath.Distance <= DirectFlowDistance)
                                {
                                    distance = newPath.Distance;
                                }
                            }
                            else
                            {
                                _queue.Enqueue(directionPos);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With no drains, or with the nearest drain farther than DirectFlowDistance, all four
        /// directions are used. Otherwise, for each drain at the nearest distance, the path is
        /// followed back until the step whose predecessor is the start cell, and that step's offset
        /// is added. Example: a drain at (x+2, z) reached via (x+1, z) yields (1, 0). Tied drains
        /// can add several directions.
        /// </summary>
        private IList<Vector2i> GetDirections(Vector3i worldPos, Dictionary<Vector3i, PathData> drains, Dictionary<Vector3i, PathData> liquidSpread)
        {
            IList<Vector2i> result = Vector2i.Directions;
            if (drains == null || drains.Count == 0)
            {
                return result;
            }
            
            var minDistanceToDrain = drains.Min(d => d.Value.Distance);

            if (minDistanceToDrain <= DirectFlowDistance)
            {
                _neighbourDirections.Clear();
                result = _neighbourDirections;

                var drainDirections = drains.Where(d => d.Value.Distance == minDistanceToDrain);
                foreach(var pair in drainDirections)
                {
                    var drain = pair.Key;
                    var pathData = pair.Value;
                    while (worldPos != pathData.PrevPos)
                    {
                        drain = pathData.PrevPos;
                        pathData = liquidSpread[pathData.PrevPos];
                    }

                    result.Add(new Vector2i(drain.X - worldPos.X, drain.Z - worldPos.Z));
                }
            }

            return result;
        }

        /// <summary>
        /// One search result: the level the liquid would have at a cell and the cell it came from,
        /// which lets GetDirections trace a drain back to its first step.
        /// </summary>
        private struct PathData: System.IEquatable<PathData>, System.IComparable<PathData>
        {
            public readonly int Distance;
            public readonly Vector3i PrevPos;

            public PathData(int distance, Vector3i prevPos)
            {
                Distance = distance;
                PrevPos = prevPos;
            }

            public bool Equals(PathData other)
            {
                return Distance == other.Distance && PrevPos == other.PrevPos;
            }

            /// <summary>
            /// Orders by Distance only; equal values are reported only when both fields match.
            /// </summary>
            public int CompareTo(PathData other)
            {
                if (PrevPos == other.PrevPos && Distance == other.Distance)
                {
                    return 0;
                }

                return Distance < other.Distance ? -1 : 1;
            }

            public override bool Equals(object other)
            {
                return other is PathData && Equals((PathData)other);
            }

            public override int GetHashCode()
            {
                return Distance.GetHashCode() + PrevPos.GetHashCode();
            }
        }

        private bool IsCanReplace(byte id)
        {
            if (_replacebleBlockIds.Contains(id))
            {
                return true;
            }

            if (Map.GetBlock(id) is PlantBlock)
            {
                return true;
            }

            return false;
        }
    }
}
