/*
 * Declares a releasable step that tries to apply to a block at a local position in a chunk,
 * returning a bool and a changedChunks list through out.
 */
using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Tools.Map;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
    public interface IApplyToBlock : IReleasable
    {
        bool TryApply(BlockData blockData, Vector3i localPos, Vector2i chunkPosition, out List<Vector2i> changedChunks);
    }
}
