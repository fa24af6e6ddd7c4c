/*
 * Describes a fence gate whose metadata holds its facing in the low two bits (0 South, 1 West, 2
 * North, 3 East) and an open flag in the 4 bit. GetDirection and GetMetadata translate between
 * those bits and CardinalDirections. GetSize, GetOffset and GetCursorSize derive a thin, centred
 * slab from the facing, and GetCollisionSize drops the box while the gate is open.
 * OnBlockActivated toggles the flag and writes the result through the blocks process service.
 * IsNearWall feeds GetVisibleFaces when it decides whether to draw the top face.
 */
using Planet.Enums;
using Planet.Tools.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Atlas;
using UnityEngine;
using Planet.Service.Map;
using Planet.Tools;
using System;

namespace Planet.Model.Map.Block.Data
{
    public class FenceGateBlock : Block
    {
        private Rect _textureFenceGate;
        private Rect _textureSideFenceGate;
        private Rect _textureTopFenceGate;
        private Rect _textureItem;

        /// <summary>
        /// Adds 0.12 to the height of a closed gate's collision box only.
        /// </summary>
        readonly Vector3 _collisionAddSize = new Vector3(0f, 0.12f, 0f);

        public FenceGateBlock(byte id)
            : base(id, BlockMaterial.Wood)
        {
            IsCube = false;
            IsSolid = false;
            IsTransparent = IsTransparentTexture = true;
            LightOpacity = 0;
        }

        /// <summary>
        /// North and South gates are thin along z; GetSize swaps to thin along x for East and West.
        /// </summary>
        protected override Vector3 DefaultSize { get { return new Vector3(1f, 1f, 0.125f); } }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateFenceGateBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override bool IsInteractive { get { return true; } }

        public override Vector3 GetSize(byte metaData)
        {
            switch (GetDirection(metaData))
            {
                case CardinalDirections.East:
                case CardinalDirections.West:
                    return new Vector3(0.125f, 1f, 1f);
            }

            return DefaultSize;
        }

        public override CardinalDirections GetDirection(int direction)
        {
            // Only the low two bits count, so the open flag and higher bits are ignored. The
            // masked value is always 0 to 3, so the default branch is never reached.
            switch (direction & 3)
            {
                case 0:
                    return CardinalDirections.South;
                case 2:
                    return CardinalDirections.North;
                case 1:
                    return CardinalDirections.West;
                case 3:
                    return CardinalDirections.East;
                default:
                    return CardinalDirections.North;
            }
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Side faces share the gate strip and top and bottom share the top rect; other values
            // fall back to the strip.
            switch (face)
            {
                case CubeFace.Front:
                case CubeFace.Back:
                case CubeFace.Right:
                case CubeFace.Left:
                    return _textureFenceGate;
                case CubeFace.Top:
                case CubeFace.Bottom:
                    return _textureTopFenceGate;
            }

            return _textureFenceGate;
        }

        public Rect GetSideFace()
        {
            return _textureSideFenceGate;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Looks up the wood texture by replacing "fence_gate" in the name and cuts scaled
            // rects from it. The side strip is shorter than the fence's; the item icon keeps the
            // original name.
            string replace = TextureName.Replace("fence_gate", "wood");
            _textureFenceGate = atlasResources.GetBlockTextureRect(replace).Scale(0.2f, 0.75f);
            _textureSideFenceGate = atlasResources.GetBlockTextureRect(replace).Scale(0.2f, 0.3f);
            _textureTopFenceGate = atlasResources.GetBlockTextureRect(replace).Scale(0.2f, 0.2f).Translate(1f, 1f);
            _textureItem = atlasResources.GetBlockTextureRect(TextureName);
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return face == CubeFace.Left ? (_textureFenceGate) : _textureItem;
        }

        public override Vector3 GetOffset(byte metaData)
        {
            // Centres the slab on its thin axis. A South gate (1 × 1 × 0.125) gets offset (0, 0,
            // 0.4375), and an East gate (0.125 × 1 × 1) gets (0.4375, 0, 0).
            return new Vector3(0.5f - GetSize(metaData).x / 2f, 0f, 0.5f - GetSize(metaData).z / 2f);
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            return GetSize(metaData) + DefaultCursorSize;
        }

        public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
            // An open gate (4 bit set) has no collision box; a closed gate uses its size plus 0.12
            // in height.
            if ((metaData & 4) == 4)
            {
                return Vector3.zero;
            }

            return GetSize(metaData) + _collisionAddSize;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            // Forces the four lowest face bits and the special-check bit. It adds the top face
            // when a block of this id sits above or a cobblestone wall stands beside the gate. The
            // vertex count is then fixed at 160 (8 × 20), whatever the base returned.
            byte visibleFace = (byte)(initResult | 15);
            visibleFace = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, visibleFace);
            visibleFace |= ChunkRenderer.FACE_MASK_SPECIAL_CHECK;
            if (map.GetBlockData(worldPos + Vector3i.Up).Id == Id || IsNearWall(map, worldPos, blockData.Metadata))
            {
                visibleFace |= ChunkRenderer.FACE_MASK_TOP;
            }

            vertexCount = 8 * 20;

            return visibleFace;
        }

        public override Vector3i? OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position,
            BlockData blockData, CardinalDirections playerDirection)
        {
            // Only a closed gate turns around: if the player faces opposite the gate's direction,
            // its direction bits become the inverse direction before opening. Example: a closed
            // North gate (Data 2) used by a player facing South has 2 cleared and 0 ORed in. The 4
            // bit is then set, giving 4, an open South gate.
            if ((blockData.Metadata & 4) == 0)
            {
                var fenceGateDirection = GetDirection(blockData.Metadata);
                if (fenceGateDirection.Inverse() == playerDirection)
                {
                    blockData.Data = (byte)((blockData.Data & ~GetMetadata(fenceGateDirection, map, position).DataLo) | GetMetadata(fenceGateDirection.Inverse(), map, position).DataLo);
                }
            }

            // XOR flips the open flag, so repeated activation alternates between open and closed.
            // The new value is written back, and the gate's own position is returned.
            blockData.Data = (byte)(blockData.Data ^ 4);
            blocksProcessService.PutBlockData(blockData.Id, blockData.Data, position, false, false);

            return position;
        }

        public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            // Produces the low bits that GetDirection reads back (East 3, West 1, South 0, North
            // 2); any other direction leaves DataLo at its default.
            BlockMetadata blockMetadata;
            blockMetadata = new BlockMetadata();

            switch (direction)
            {
                case CardinalDirections.East:
                    blockMetadata.DataLo =3;
                    break;
                case CardinalDirections.West:
                    blockMetadata.DataLo = 1;
                    break;
                case CardinalDirections.South:
                    blockMetadata.DataLo = 0;
                    break;
                case CardinalDirections.North:
                    blockMetadata.DataLo = 2;
                    break;
            }

            return blockMetadata;
        }
        
        /// <summary>
        /// Looks for a cobblestone wall in the two cells beside the gate along its span, with the
        /// open flag ignored. North/South gates (0 or 2) check Right and Left; East/West gates (1
        /// or 3) check Forward and Back. Any other masked value leaves the direction at zero, so
        /// both checks look at the gate's own cell.
        /// </summary>
        public bool IsNearWall(IMap map, Vector3i position, byte metaData = 0)
        {
            Vector3i direction = Vector3i.Zero;

            switch (metaData & -5)
            {
                case 1:// Orientation EW
                case 3:
                    direction = Vector3i.Forward;
                    break;
                case 0: // Orientation NS
                case 2:
                    direction = Vector3i.Right;
                    break;
            }

            Vector3i verify = position + direction;
            Block neighborBlock = map.GetBlock(verify.X, verify.Y, verify.Z);

            if (neighborBlock != null && neighborBlock.ItemCategory == ItemCategory.CobbleStoneWall)
            {
                return true;
            }

            verify = position - direction;
            neighborBlock = map.GetBlock(verify.X, verify.Y, verify.Z);
            return neighborBlock != null && neighborBlock.ItemCategory == ItemCategory.CobbleStoneWall;

        }
    }
}
