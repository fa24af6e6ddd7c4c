/*
 * Block updated per tick at a position in survival or not, returning a sequence of positions.
 */
using System.Collections.Generic;
using Planet.Tools.Map;

namespace Planet.Model.Singleplayer.Map
{
    public interface IBlockDynamic
    {
        IEnumerable<Vector3i> UpdateTick(Vector3i pos, bool isSurvival);
    }
}
