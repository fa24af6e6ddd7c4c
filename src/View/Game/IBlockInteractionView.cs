/*
 * Releasable view that highlights a block at a Vector3i or hides the highlight; breakTime defaults
 * to 1 and showBreak to false.
 */
using Uniject.Interface;
using Planet.Tools.Map;

namespace Planet.View.Game
{
    public interface IBlockInteractionView : IReleasable
    {
        void HighlightBlock(Vector3i position, float breakTime = 1, bool showBreak = false);
        void HideBlockHighlighting();
    }
}
