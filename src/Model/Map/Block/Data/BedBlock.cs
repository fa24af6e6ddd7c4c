/*
 * Describes a two-cell bed. Each cell's metadata keeps a facing code in its low two bits and a
 * head flag in bit 0x08. From these the block picks textures, maps its faces to world sides, finds
 * the other half and sizes its selection cursor. Placement writes matching foot and head metadata,
 * breaking removes both halves, and clicks and breaks are reported through events.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class BedBlock : Block
    {
        private Rect _front;
        private Rect _back;
        private Rect _down;
        /// <summary>
        /// Texture pairs indexed by the head flag: 0 for the foot half and 1 for the head half.
        /// </summary>
        private readonly Rect[] _right;
        private readonly Rect[] _left;
        private readonly Rect[] _up;
        public BedBlock(byte id) : base(id, BlockMaterial.Bed)
        {
            _up = new Rect[2];
            _right = new Rect[2];
            _left = new Rect[2];

            IsCube = false;
        }

        public override bool IsInteractive => true;

        /// <summary>
        /// Both events start with an empty handler, so Invoke works when nothing is subscribed.
        /// </summary>
        public event System.Action<Vector3i> OnBlockClicked = x => { };
        public event System.Action OnBroken = () => { };

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateBedBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _front = atlasResources.GetBlockTextureRect("bed_front");
            _back = atlasResources.GetBlockTextureRect("bed_back");

            _left[0] = atlasResources.GetBlockTextureRect("bed_side_0");
            _left[1] = atlasResources.GetBlockTextureRect("bed_side_1");
            // The right side reuses the left texture with xMin and xMax swapped, which mirrors it
            // horizontally.
            _right[0] = Rect.MinMaxRect(_left[0].xMax, _left[0].yMin, _left[0].xMin, _left[0].yMax);
            _right[1] = Rect.MinMaxRect(_left[1].xMax, _left[1].yMin, _left[1].xMin, _left[1].yMax);

            _up[0] = atlasResources.GetBlockTextureRect("bed_top_0");
            _up[1] = atlasResources.GetBlockTextureRect("bed_top_1");

            // The underside shows the spruce wood texture.
            _down = atlasResources.GetBlockTextureRect("wood_spruce");
        }

        /// <summary>
        /// The height of 0.5625 does not depend on metadata.
        /// </summary>
        public override Vector3 GetSize(byte metaData) => new Vector3(1, 0.5625f, 1);

        public override Vector3 GetCursorSize(byte metaData)
        {
            // Facings 1 and 3 lay the bed along X, so the cursor is two cells long on X. Facings 0
            // and 2 lay it along Z.
            switch (metaData & 0x03)
            {
                case 1:
                case 3:
                    return new Vector3(2.05f, 0.5725f, 1.05f);

                default:
                    return new Vector3(1.05f, 0.6125f, 2.05f);
            }
        }

        public override Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
        {
            // Half the step to the other half centres the cursor between the two cells. For a foot
            // cell with facing 0 this is (0,0,-0.5).
            return GetSecondBlockDirection(metaData) * 0.5f;
        }

        public override CardinalDirections GetDirection(int direction)
        {
            // Facing codes are 0 South, 1 West, 2 North and 3 East. After masking, the default
            // branch cannot be reached.
            switch (direction & 0x03)
            {
                case 2:
                    return CardinalDirections.North;

                case 0:
                    return CardinalDirections.South;

                case 3:
                    return CardinalDirections.East;

                case 1:
                    return CardinalDirections.West;

                default:
                    return CardinalDirections.North;
            }
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir, byte metaData)
        {
            var isHead = (metaData & 0x08) == 0x08;

            switch (face)
            {
                case CubeFace.Front:
                    return _front;
                case CubeFace.Back:
                    return _back;

                case CubeFace.Right:
                    return _right[isHead ? 1 : 0];
                case CubeFace.Left:
                    return _left[isHead ? 1 : 0];

                case CubeFace.Top:
                    return _up[isHead ? 1 : 0];

                case CubeFace.Bottom:
                    return _down;

                default:
                    return new Rect(0f, 0f, 0f, 0f);
            }
        }

        public override CubeFace TransformFace(CubeFace localFace, CardinalDirections dir)
        {
            // Top and Bottom do not turn with the bed.
            if (localFace == CubeFace.Top || localFace == CubeFace.Bottom)
            {
                return localFace;
            }

            // Local sides get 0, 90, 180 or 270 degrees for Front, Right, Back and Left. The
            // facing adds 270 for West, 180 for South, 90 for East and nothing otherwise, and the
            // sum modulo 360 picks the result. For example, Right on an East bed gives 180, which
            // maps to Front.
            int angle = 0;

            if (localFace == CubeFace.Right)
            {
                angle = 90;
            }
            else if (localFace == CubeFace.Back)
            {
                angle = 180;
            }
            else if (localFace == CubeFace.Left)
            {
                angle = 270;
            }

            if (dir == CardinalDirections.West)
            {
                angle += 270;
            }
            else if (dir == CardinalDirections.South)
            {
                angle += 180;
            }
            else if (dir == CardinalDirections.East)
            {
                angle += 90;
            }

            angle %= 360;

            if (angle == 0)
            {
                return CubeFace.Back;
            }

            if (angle == 90)
            {
                return CubeFace.Left;
            }

            if (angle == 180)
            {
                return CubeFace.Front;
            }

            if (angle == 270)
            {
                return CubeFace.Right;
            }

            return CubeFace.Front;
        }

        public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            // DataLo is the foot's facing code and DataHi is the same code with the head bit set,
            // so both halves share a facing. For example, North gives 2 and 10.
            var meta = new BlockMetadata();
            meta.DataHi = 0;
            meta.DataLo = 0;

            switch (direction)
            {
                case CardinalDirections.East:
                    meta.DataLo = 3;
                    break;
                case CardinalDirections.West:
                    meta.DataLo = 1;
                    break;
                case CardinalDirections.South:
                    meta.DataLo = 0;
                    break;
                case CardinalDirections.North:
                    meta.DataLo = 2;
                    break;
            }

            meta.DataHi = (byte) (meta.DataLo | 8);
            return meta;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount,
            byte initResult = 0)
        {
            byte result = 0;
            Vector3i localIndex = Chunk.ToLocalPosition(worldPos);
            Vector2i chPos = Chunk.ToChunkPosition(worldPos);
            IChunk chunk = map.GetChunk(chPos);
            // Top and Bottom are always marked visible. Each other face is visible when the cell
            // beside its transformed side holds Id 0, or a transparent block with a different Id.
            // An Id of 255 leaves the face unmarked.
            for (int i = 0; i < 6; ++i)
            {
                if ((CubeFace) System.Enum.GetValues(typeof(CubeFace)).GetValue(i) == CubeFace.Top ||
                    (CubeFace) System.Enum.GetValues(typeof(CubeFace)).GetValue(i) == CubeFace.Bottom)
                {
                    result |= (byte) (1 << i);
                    continue;
                }

                var transformFace = TransformFace((CubeFace) System.Enum.GetValues(typeof(CubeFace)).GetValue(i),
                    GetDirection(blockData.Data));
                Vector3i checkNeibPos = Vector3i.Directions[(int) transformFace];
                BlockData nBlock;
                Vector3i neibPos = localIndex + checkNeibPos;
                // Neighbours inside this chunk are read from the chunk directly, and any outside
                // it go through the map.
                if (neibPos.X >= 0 && neibPos.X < 16 && neibPos.Y >= 0 && neibPos.Y < Chunk.SIZE_Y &&
                    neibPos.Z >= 0 && neibPos.Z < 16)
                {
                    nBlock = chunk.GetBlockData(neibPos);
                }
                else
                {
                    nBlock = map.GetBlockData(worldPos + checkNeibPos);
                }

                if (nBlock.Id == 255)
                {
                    continue;
                }

                if (nBlock.Id == 0 || (nBlock.IsTransparent && nBlock.Id != blockData.Id))
                {
                    result |= (byte) (1 << i);
                }
            }

            // The vertex count is 20 whatever faces were marked.
            vertexCount = 5 * 4;
            return result;
        }

        public override void BreakBlock(IMap map, IBlocksProcessService blockProcessService, Vector3i position,
            float? particlesLight = null, bool sendEvent = true)
        {
            // Read before removal, since the partner's position is derived from this metadata.
            BlockData block = map.GetBlockData(position);
            blockProcessService.RemoveBlockData(position, sendEvent, sendEvent);
            Vector3 secondBlockDirection = GetSecondBlockDirection(block.Metadata);
            Vector3i secondBlockPosition = position + Vector3i.Round(secondBlockDirection);
            blockProcessService.RemoveBlockData(secondBlockPosition, sendEvent, sendEvent);
            // Raised once, after both cells are removed.
            OnBroken.Invoke();
        }

        public override Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position,
            BlockData blockData)
        {
            OnBlockClicked.Invoke(position);
            // Raises OnBlockClicked and returns the clicked position.
            return position;
        }

        public override Vector2 GetCrashParticleFace(byte metaData = 0)
        {
            // A random value from 0 to 0.1, minus the adjust factor and clamped to
            // 0..MaxParticleFaceOffset, is added to both coordinates of the top preview face.
            float rand = Mathf.Clamp((float) Rnd.NextDouble() / 10 - ParticleFaceAdjustFactor, 0,
                MaxParticleFaceOffset);
            return new Vector2(GetPreviewFace(CubeFace.Top, metaData).x + rand, GetPreviewFace(CubeFace.Top, metaData).y + rand);
        }

        public bool IsBlockHeadOfBed(byte metaData) => (metaData & 0x08) > 0;


        public Vector3 GetSecondBlockDirection(byte metaData)
        {
            // The other half lies one cell along the rotated forward axis for a head cell and one
            // cell against it for a foot cell. For example, facing 1 turns forward to (1,0,0), so
            // a head cell gets (1,0,0) and a foot cell gets (-1,0,0).
            float directionOffset = IsBlockHeadOfBed(metaData) ? 1 : -1;
            return Quaternion.Euler(0, 90 * (metaData & 0x03), 0) * Vector3.forward * directionOffset;
        }
    }
}
