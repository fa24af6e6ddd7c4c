/*
 * A compact value for one map cell. It holds the block id, a Data byte whose low 5 bits are
 * metadata and whose top 3 bits are flags set by BlockDataFactory, and a Light byte with two 4-bit
 * levels. The classification properties test fixed id lists or flag bits and never look up the
 * Block object.
 */
using UnityEngine;

namespace Planet.Model.Map.Block {
    public struct BlockData {

        /// <summary>
        /// Block light goes in the high nibble and sky light in the low nibble, e.g. sky 3 and
        /// block 2 give 0x23. skyLight is not masked here, so values above 15 spill into the
        /// block-light bits.
        /// </summary>
        public BlockData(byte id, byte data = 0, byte skyLight = 1, byte blockLight = 1) {
            this = new BlockData();
            Id = id;
            Data = data;
            Light = (byte)((blockLight << 4) | skyLight);
        }

        /// <summary>
        /// A null block gives id 0. The light 0x11 equals the default of the id constructor.
        /// </summary>
        public BlockData(Block block, byte data = 0)
        {
            this = new BlockData();
            Id = block != null ? block.Id : (byte)0;
            Data = data;
            Light = 0x11;
        }

        public BlockData(Block block, byte data, byte light)
        {
            this = new BlockData();
            Id = block != null ? block.Id : (byte)0;
            Data = data;
            Light = light;
        }

        public byte FacesMask { get; set; }

        public byte Data { get; set; }

        public byte Light { get; set; }

        public byte Id { get; private set; }

        /// <summary>
        /// Values range from 0 to 31. Bit 0x20 marks a transparent texture, 0x40 marks a visible
        /// block and 0x80 marks a solid block.
        /// </summary>
        public byte Metadata {
            get {
                return (byte)(Data & 0x1F);
            }
        }

        public bool IsBlockVisible
        {
            get { return (Data & 0x40) != 0; }
        }

        /// <summary>
        /// True whenever the solid bit is clear, so raw data 0 counts as transparent.
        /// </summary>
        public bool IsTransparent {
            get {
                return (Data & 0x80) == 0;
            }
        }

        public bool IsTransparentTexture {
            get {
                return (Data & 0x20) != 0;
            }
        }

        public bool IsStub {
            get {
                return Id == 0xFF;
            }
        }

        public byte BlockLight {
            get {
                return (byte)(Light >> 4);
            }
            // Keeps the sky nibble and uses only the low 4 bits of the value, e.g. Light 0x35 set
            // to 0x1A becomes 0xA5.
            set {
                Light = (byte)(Light & 0x0F | ((value & 0x0F) << 4));
            }
        }

        public byte SkyLight {
            get {
                return (byte)(Light & 0x0F);
            }
            set {
                Light = (byte)(Light & 0xF0 | (value & 0x0F));
            }
        }

        public bool IsEmpty {
            get {
                return Id == 0;
            }
        }

        public bool IsLadder {
            get {
                return Id == 65;
            }
        }

        public bool IsDoor {
            get {
                return Id == 71 || Id == 64 || Id == 193 || Id == 194 || Id == 195;
            }
        }

        public bool IsDestroyable {
            get {
                return !(IsEmpty || IsFluid || IsStub || Id == 0x5a);
            }
        }

        public bool IsIndestructible {
            get {
                return Id == 7;
            }
        }

        public bool IsFluid {
            get {
                return Id == 8 || Id == 9 || Id == 10 || Id == 11;
            }
        }

        public bool IsCrossBlock {
            get {
                return Id == 83 || Id == 50 || Id == 141 || Id == 59 || Id == 39 || Id == 175 || Id == 40 || Id == 142 || Id == 6 || Id == 105 || Id == 104 || Id == 38 || Id == 37 || Id == 32 || Id == 31 || Id == 207;
            }
        }

        public bool IsObstacle {
            get {
                // Id 0x4e counts as an obstacle only when its metadata is nonzero.
                return !(IsEmpty || IsFluid || IsCrossBlock || IsLadder || Id == 0x4e && Metadata == 0x00 || Id == 0x5a || Id == 51);
            }
        }

        public bool IsPartlyTransparent {
            get {
                return Id == 44 || Id == 126 || Id == 182;
            }
        }
    }
}
