using Planet.Model.Singleplayer.Map;
using Planet.Tools.Map;
using System;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.TickBlocksService
{
    /// <summary>
    /// Keeps the set of blocks that change over time, such as liquids, and ticks them between Start
    /// and Stop.
    /// </summary>
    public interface ITickBlocksService : IReleasable
    {
        event Action<IEnumerable<Vector3i>> ChangeBlockChunks;

        /// <summary>
        /// The byte id is the block id that the dynamic block's behaviour is registered under.
        /// </summary>
        void RegisterDynamicBlock(byte id, IBlockDynamic block);

        /// <summary>
        /// Add block with tick to list _blocksWithTick
        /// </summary>
        /// <param name="position"></param>
        /// <param name="updateNearBlocks">if true - update near blocks (WaterSpreadProcess)</param>
        void AddBlockWithTick(Vector3i position, bool updateNearBlocks = true);
        /// <summary>
        /// This overload takes a block id instead of the updateNearBlocks flag.
        /// </summary>
        void AddBlockWithTick(Vector3i position, int id);

        /// <summary>
        ///     Remove Blocks by position for Free Memory
        /// </summary>
        /// <param name="position"></param>
        void ClearBlocksWithTickOnChunk(Vector2i position);

        /// <summary>
        ///     Remove block from list BlocKWithtick (e.g Liquid)
        /// </summary>
        /// <param name="position"></param>
        /// <param name="updateNearBlocks">if true - update near blocks (WaterSpreadProcess)</param>
        void RemoveBlockWithTick(Vector3i position, bool updateNearBlocks = false);

        /// <summary>
        /// Runs the same neighbour update that the updateNearBlocks flag triggers.
        /// </summary>
        void UpdateNearBlocks(Vector3i position);

        void Start(bool isSurvival);

        void Stop();
    }
}
