namespace Planet.Service.Map
{
    using System;
    using Planet.Model.Map.Block;
    using Planet.Tools.Map;
    using protocol;
    using Uniject.Interface;

    /// <summary>
    /// Changes blocks on the map and raises height map events.
    /// </summary>
    public interface IBlocksProcessService : IReleasable
    {
        #region Events

        event Action HeightMapChanged;

        event Action PrecipitationHeightMapChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Locks or unlocks one chunk for block processing.
        /// </summary>
        void UpdateListOfLockedChunks(Vector2i chunkPosition, bool needLock);

        /// <summary>
        /// Applies block modifications (add if AIR, remove if not AIR)
        /// </summary>
        /// <param name="globalPosition">Global position</param>
        /// <param name="handItem">Player hand item</param>
        /// <param name="tdl">Player thirty two step len</param>
        void ApplyItemToBlock(Vector3i globalPosition, pItem handItem, int tdl);

        /// <summary>
        /// Applies a block change that arrives as block info.
        /// </summary>
        void ProcessModifiedBlockEvent(BlockInfo blockInfo);

        /// <summary>
        /// Passing false for sendEvent or notifyNeighbour skips that step.
        /// </summary>
        void PutBlockData(byte blockId, byte metaData, Vector3i pos, bool sendEvent = true, bool notifyNeighbour = true);

        void RemoveBlockData(Vector3i pos, bool sendEvent = true, bool notifyNeighbour = true);
        #endregion
    }
}
