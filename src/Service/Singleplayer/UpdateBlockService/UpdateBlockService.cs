/*
 * Applies random weather updates to loaded chunks on each game tick. Each non-null, non-stub chunk
 * between the map's min and max chunk has a one in sixteen chance per tick to have one column
 * picked by a cheap generator. In that column, the block just under the precipitation height may
 * become block 79 when cold enough. While it rains, the position at that height may get block 78,
 * and a cauldron below it may gain a fill level. Changes go through the block process service and
 * are reported through the callback set with SetCallback.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Service.Singleplayer.Weather;
using Planet.Service.Tools;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.UpdateBlockService
{
    public class UpdateBlockService : IUpdateBlockService
    {
        private readonly IBlockDataFactory _blockDataFactory;
        private readonly IBlocksProcessService _blocksProcessService;
        private readonly IMap _map;
        private readonly IToolsService _toolsService;
        private readonly ISingleplayerChunkProvider _singleplayerChunkProvider;
        private readonly IWeatherService _weatherService;
        /// <summary>
        /// Decides which chunks update on a tick and rolls the cauldron chance; column choice uses
        /// _updateLcg instead.
        /// </summary>
        private readonly Random _random = new Random();
        /// <summary>
        /// The multiply-add below overflows and wraps in the default unchecked context; the mask
        /// still keeps x and z within 0 to 15.
        /// </summary>
        private int _updateLcg = new Random().Next();
        /// <summary>
        /// One in 20 for each chosen column while it rains; see the check in UpdateBlock.
        /// </summary>
        private const int FillCauldronProbability = 20;

        /// <summary>
        /// Must be set through SetCallback before the first tick that changes a block, because the
        /// non-forced path calls it with no null check.
        /// </summary>
        private Action<Vector2i> _changedChunkAction;

        public UpdateBlockService(IMap map, IToolsService toolsService, IWeatherService weatherService, IBlocksProcessService blocksProcessService, ISingleplayerChunkProvider singleplayerChunkProvider, IBlockDataFactory blockDataFactory)
        {
            _map = map;
            _toolsService = toolsService;
            _weatherService = weatherService;
            _blocksProcessService = blocksProcessService;
            _singleplayerChunkProvider = singleplayerChunkProvider;
            _blockDataFactory = blockDataFactory;

            // Updates start as soon as the service is built; Release removes both subscriptions.
            _toolsService.TimeController.Tick += TimeControllerOnTick;
            _singleplayerChunkProvider.ChunksGenerate += SingleplayerChunkProviderOnChunksGenerate;
        }

        public IList<IReleasable> Release()
        {
            _singleplayerChunkProvider.ChunksGenerate -= SingleplayerChunkProviderOnChunksGenerate;
            _toolsService.TimeController.Tick -= TimeControllerOnTick;
            // Returns null, not an empty list.
            return null;
        }

        public void SetCallback(Action<Vector2i> callback)
        {
            _changedChunkAction = callback;

        }

        private void SingleplayerChunkProviderOnChunksGenerate(List<Vector2i> positions)
        {
        }

        private void TimeControllerOnTick()
        {
            for (var chunkX = _map.MinChunk.X; chunkX <= _map.MaxChunk.X; chunkX++)
                for (var chunkZ = _map.MinChunk.Z; chunkZ <= _map.MaxChunk.Z; chunkZ++)
                {
                    var chunk = _map.GetChunk(new Vector2i(chunkX, chunkZ));
                    // Next(16) gives each remaining chunk a 1 in 16 chance per tick.
                    if (chunk != null && !chunk.IsStub)
                        if (_random.Next(16) == 0)
                        {
                            _updateLcg = _updateLcg * 3 + 1013904223;
                            // Example: if _updateLcg becomes 4660, i is 1165 (hex 48D); x is 13,
                            // taken from the low four bits, and z is 4, taken from bits 8 to 11.
                            var i = _updateLcg >> 2;
                            var x = i & 15;
                            var z = i >> 8 & 15;
                            UpdateBlock(chunk, x, z);
                        }
                }
        }

        private bool CanBlockFreeze(IChunk chunk, Vector3i pos, bool noWaterAdj)
        {
            if (!IsColdTemperature(chunk, pos)) return false;

            var worldPos = Chunk.ToWorldPosition(chunk.Position, pos);
            // Only y from 0 up to, but not including, MaxBlockY can freeze; this also rejects y -1
            // when the height map holds 0.
            if (pos.Y >= 0 && pos.Y < Model.Map.Map.MaxBlockY)
                if (chunk.GetBlockData(pos).BlockLight < 10)
                {
                    var data = chunk.GetBlockData(pos);
                    // Only ids 8 or 9 with metadata 0 qualify.
                    if (data.Id == 8 || data.Id == 9)
                        if (data.Metadata == 0)
                        {
                            // With noWaterAdj set, a block whose four horizontal neighbours are
                            // all water is refused, and one non-water side is enough to allow it.
                            // The neighbours are looked up in world coordinates, so they may lie
                            // in adjacent chunks.
                            if (!noWaterAdj) return true;
                            var b = IsWater(worldPos + Vector3i.Left)
                                    && IsWater(worldPos + Vector3i.Right)
                                    && IsWater(worldPos + Vector3i.Forward)
                                    && IsWater(worldPos + Vector3i.Back);
                            if (!b)
                                return true;
                        }
                }
            return false;
        }

        private static bool IsColdTemperature(IChunk chunk, Vector3i pos)
        {
            var temperature = chunk.Temperature;
            // Temperature drops with height above 64, by about 0.1 per 60 blocks; a chunk at 0.2
            // reaches 0.1 at y 124, which is under 0.15 and so counts as cold.
            if (pos.Y > 64)
                temperature -= (pos.Y - 64) * 0.00166667f;
            return temperature < 0.15f;
        }

        private bool CanBlockFreezeNoWater(IChunk chunk, Vector3i position)
        {
            return CanBlockFreeze(chunk, position, true);
        }

        private bool CanSnowAt(IChunk chunk, Vector3i pos, bool checkLight)
        {
            if (!IsColdTemperature(chunk, pos)) return false;
            // Without checkLight, temperature alone decides.
            if (!checkLight) return true;

            if (pos.Y >= 0 && pos.Y < Model.Map.Map.MaxBlockY)
                if (chunk.GetBlockData(pos).BlockLight < 10)
                {
                    var block = chunk.GetBlockData(pos).Id;
                    // The position must hold id 0, and block 78 must accept placement on top of
                    // the block below.
                    if (block == 0
                        && _map.GetBlock(78)
                            .CanBePlaced(_map, CardinalDirections.Top, Chunk.ToWorldPosition(chunk.Position, pos + Vector3i.Down)))
                        return true;
                }
            return false;
        }

        private bool IsWater(Vector3i position)
        {
            var blockMaterial = _map.GetBlockMaterial(position.X, position.Y, position.Z);
            return blockMaterial == BlockMaterial.Water;
        }

        private void UpdateBlock(IChunk chunk, int x, int z, bool force = false)
        {
            // The column's precipitation height gives the y: freezing checks the block under it,
            // and snow checks the height itself.
            var pos = new Vector3i(x, (int)chunk.PrecipitationHeightMap[x][z], z);

            if (CanBlockFreezeNoWater(chunk, pos + Vector3i.Down))
            {
                // force writes straight into the chunk, skipping the callback and the block
                // process service; the tick loop always passes false.
                if (force)
                {
                    chunk.SetBlockData(_blockDataFactory.CreateBlockData(79), x, pos.Y - 1, z);
                }
                else
                {
                    _changedChunkAction(chunk.Position);
                    _blocksProcessService.PutBlockData(79, 0,
                        Chunk.ToWorldPosition(chunk.Position, pos + Vector3i.Down), false, true);
                }
            }
            // When not forced and not raining, the snow and cauldron steps are skipped; the
            // freezing step above does not depend on rain.
            if (!force && !_weatherService.IsRain) return;
            // Если идет снег
            if (CanSnowAt(chunk, pos, true))
            {
                if (force)
                {
                    chunk.SetBlockData(_blockDataFactory.CreateBlockData(78), x, pos.Y, z);
                }
                else
                {
                    _changedChunkAction(chunk.Position);
                    _blocksProcessService.PutBlockData(78, 0, Chunk.ToWorldPosition(chunk.Position, pos), false, true);
                }
            }

            // Passes only when Next(20) returns 1, about 5 percent of the time. A cauldron with
            // metadata below 3 gains one, so 2 becomes 3 and 3 stays at 3.
            if (_weatherService.IsRain && chunk.CanPrecipitate && _random.Next(FillCauldronProbability) == 1)
            {
                var belowPos = Chunk.ToWorldPosition(chunk.Position, pos + Vector3i.Down);
                var belowData = _map.GetBlockData(belowPos);
                if (belowData.Id == 118 && belowData.Metadata < 3)
                {
                    _blocksProcessService.PutBlockData(belowData.Id, (byte)(belowData.Metadata + 1), belowPos, false, true);
                    _changedChunkAction(chunk.Position);
                }
            }
        }
    }
}
