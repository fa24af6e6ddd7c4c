using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// Converts between screen pixels and density-independent pixels (dp), 1 dp being one pixel
    /// of a 160 dpi screen. The screen counts as 160 dpi, so a dp is one pixel.
    /// </summary>
    public static class DisplayMetricsUtil
    {
        /// <summary>
        /// Pixels per dp: the screen's dpi over 160.
        /// </summary>
        private const float Density = 1f;

        public static int PixelToDp(int pixels)
        {
            return Mathf.RoundToInt(pixels / Density);
        }

        public static Vector2i DpToPixelRound(Vector2i dp)
        {
            return new Vector2i(Mathf.RoundToInt(dp.X * Density), Mathf.RoundToInt(dp.Z * Density));
        }
    }
}
