/*
 * Places a cube cursor over the block at a map position, sizing and offsetting it from the block's
 * definition and metadata. The last position is remembered, so repeated calls for the same block
 * only restart the break animation.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Game
{
    public class BlockInteractionView : IBlockInteractionView
    {
        private readonly ICubeCursor _cubeCursor;
        private readonly IMap _map;
        private readonly IBlockSet _blockSet;

        private Vector3i _oldSelectPosition;

        public BlockInteractionView(
            ICubeCursor cubeCursor,
            IMap map,
            IBlockSet blockSet)
        {
            _cubeCursor = cubeCursor;
            _map = map;
            _blockSet = blockSet;

            _cubeCursor.Hide();
        }

        public void HighlightBlock(Vector3i position, float breakTime = 1, bool showBreak = false)
        {
            BlockData blockData = _map.GetBlockData(position);
            // Stub cells leave the cursor as it is.
            if (blockData.IsStub)
            {
                return;
            }

            // A new position recomputes size and centre, then hides the cursor, which also resets
            // the remembered position, before showing it and storing the new position.
            if (_oldSelectPosition != position)
            {
                Block block = _blockSet[blockData.Id];
                if (block == null)
                {
                    return;
                }
                _cubeCursor.SetLocalScale(block.GetCursorSize(blockData.Metadata, _map, position));
                _cubeCursor.SetPosition(Vector3i.Map2UnityPosition(position) +
                                        block.GetCenterOffset(blockData.Metadata, _map, position));

                HideBlockHighlighting();
                // Indestructible blocks are still tracked but get no visible cursor.
                if (!blockData.IsIndestructible)
                {
                    _cubeCursor.Show(showBreak, breakTime);
                }

                _oldSelectPosition = position;
            }
            else if (showBreak && !blockData.IsIndestructible)
            {
                // Same block: only the start of breaking re-shows the cursor, which restarts its
                // animation.
                _cubeCursor.Show(true, breakTime);
            }
        }

        public void HideBlockHighlighting()
        {
            _oldSelectPosition = Vector3i.Zero;
            _cubeCursor.Hide();
        }

        /// <summary>
        /// Hands the cursor to the caller for release.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return new List<IReleasable>
            {
                _cubeCursor
            };
        }
    }
}
