/*
 * A fixed palette of 16 opaque colours, two default colours, and conversion between Color32 and
 * colours packed into an int.
 */
using UnityEngine;

namespace Planet.Model.Map.Block
{
    public class BlockColors
    {
        public static readonly Color[] Colors = {
            new Color32(0xf5, 0xf5, 0xf5, 0xff),
            new Color32(0xf5, 0x78, 0x0f, 0xff),
            new Color32(0xf0, 0x32, 0xf0, 0xff),
            new Color32(0x69, 0xa0, 0xfa, 0xff),
            new Color32(0xfa, 0xf5, 0x32, 0xff),
            new Color32(0x9b, 0xf0, 0x19, 0xff),
            new Color32(0xd7, 0x2d, 0x82, 0xff),
            new Color32(0x50, 0x50, 0x50, 0xff),
            new Color32(0x9b, 0x9b, 0x9b, 0xff),
            new Color32(0x23, 0xb9, 0xeb, 0xff),
            new Color32(0x73, 0x0a, 0xa0, 0xff),
            new Color32(0x2d, 0x55, 0xdc, 0xff),
            new Color32(0x64, 0x46, 0x1e, 0xff),
            new Color32(0x37, 0xaf, 0x19, 0xff),
            new Color32(0xaf, 0x19, 0x19, 0xff),
            new Color32(0x20, 0x20, 0x20, 0xff)
        };

        /// <summary>
        /// Taken from palette entry 12, so it depends on the palette order.
        /// </summary>
        public static readonly Color32 DefaultArmorColor = Colors[12];

        public static Color32 DefaultCauldronWaterColor = new Color32(0x66, 0x99, 0xff, 0xff);

        /// <summary>
        /// Reads red from bits 16-23, green from bits 8-15 and blue from bits 0-7. The top byte is
        /// ignored and alpha is forced to 255, e.g. 0x112233 gives (0x11, 0x22, 0x33, 255).
        /// </summary>
        public static Color32 ExtractColor(int rgb)
        {
            return new Color32((byte)((rgb >>16) & 0xff), (byte)((rgb >>8) & 0xff), (byte)(rgb & 0xff), 0xff);
        }

        /// <summary>
        /// The bytes b, g, r, 0xff are read in machine byte order. On little-endian hardware that
        /// gives 0xFFRRGGBB, a negative int, and ExtractColor ignores the top byte, so the round
        /// trip restores the colour.
        /// </summary>
        public static int PackColor(Color32 color)
        {
           return System.BitConverter.ToInt32(new byte[] {color.b, color.g, color.r, 0xff }, 0);
        }
    }
}
