/*
 * Describes a wooden fence post that stretches toward the neighbouring blocks it connects to.
 * CheckNeighborBlock decides, for each horizontal direction, whether a neighbour counts as a
 * connection. GetSize widens the 0.25 × 1 × 0.25 post by 0.375 along each connected side. The
 * collision size, collision offset, cursor size and cursor offset are all derived from that size,
 * so they change together. GetFace, GetSideFace and GetPreviewFace only return rects cached by
 * RegisterTexture, so they are empty until it has run.
 */
using Planet.Enums;
using Planet.Tools.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Atlas;
using UnityEngine;
using Planet.Tools;
using System;

namespace Planet.Model.Map.Block.Data
{
    public class FenceBlock : Block
    {
        /// <summary>
        /// Bounds of a lone post. HalfSize.x of 0.125 leaves a 0.375 gap (0.5 − 0.125) between the
        /// post and each block edge, and each connection fills that gap.
        /// </summary>
        static readonly Vector3 Size     = new Vector3(0.25f, 1f, 0.25f);
        static readonly Vector3 HalfSize = Size / 2f;

        /// <summary>
        /// Atlas rects filled by RegisterTexture. The first three are cut from the wood texture;
        /// the item rect uses the fence's own texture name.
        /// </summary>
        private Rect _textureFence;
        private Rect _textureSideFence;
        private Rect _textureTopFence;
        private Rect _textureItem;

        /// <summary>
        /// Adds 0.12 to the height of the collision box only, so a fence blocks 1.12 units while
        /// its drawn height stays 1.
        /// </summary>
        readonly Vector3 _collisionAddSize = new Vector3(0f, 0.12f, 0f);

        public FenceBlock(byte id)
            : base(id, BlockMaterial.Wood)
        {
            // Because a fence is not solid, CheckNeighborBlock's opaque-solid rule never joins two
            // fences; they connect only through the Fences category.
            IsCube = false;
            IsSolid = false;
            IsTransparent = IsTransparentTexture = true;
            LightOpacity = 0;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            // Vertices mirrors the builder's vertex data once this has run.
            BlockBuilder = blockBuilderFactory.CreateFenceBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override Vector3 GetSize(byte metaData, IMap map, Vector3i position)
        {
            var resultSize = Vector3.zero;
            // Steps 0, 90, 180 and 270 map to Right, Back, Left and Forward, and each connected
            // side adds 0.375 on its axis. Example: Right and Left both connected give x = 0.25 +
            // 0.375 + 0.375 = 1.0; Right only gives 0.625; no connection keeps 0.25.
            for (uint i = 0; i < 360; i += 90)
            {
                var direction = Vector3i.Zero;

                switch (i)
                {
                    case 0:
                        direction = Vector3i.Right;
                        break;
                    case 90:
                        direction = Vector3i.Back;
                        break;
                    case 180:
                        direction = Vector3i.Left;
                        break;
                    case 270:
                        direction = Vector3i.Forward;
                        break;
                }

                if (CheckNeighborBlock(map, position, direction))
                {
                    switch (i)
                    {
                        case 0:
                        case 180:
                            resultSize += new Vector3(0.5f - HalfSize.x, 0f, 0f);
                            break;
                        case 90:
                        case 270:
                            resultSize += new Vector3(0f, 0f, 0.5f - HalfSize.z);
                            break;
                    }
                }
            }

            return Size + resultSize;
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // The four side faces share the tall strip and top and bottom share the top rect; any
            // other face value falls back to the strip.
            switch (face)
            {
                case CubeFace.Front:
                case CubeFace.Back:
                case CubeFace.Right:
                case CubeFace.Left:
                    return _textureFence;
                case CubeFace.Top:
                case CubeFace.Bottom:
                    return _textureTopFence;
            }

            return _textureFence;
        }

        public Rect GetSideFace()
        {
            return _textureSideFence;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // The fence is drawn with the texture whose name has "fence" replaced by "wood". Each
            // rect is a scaled part of it, and the top rect is also translated. The item icon
            // keeps the unmodified name.
            string replace = TextureName.Replace("fence", "wood");
            _textureFence     = atlasResources.GetBlockTextureRect(replace).Scale(0.2f, 1f);
            _textureSideFence = atlasResources.GetBlockTextureRect(replace).Scale(0.2f, 0.4f);
            _textureTopFence = atlasResources.GetBlockTextureRect(replace).Scale(0.2f, 0.2f).Translate(1f, 1f);
            _textureItem    = atlasResources.GetBlockTextureRect(TextureName);
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            // Only the Left preview face shows the fence strip; every other face shows the item
            // texture.
            return face == CubeFace.Left ? (_textureFence) : _textureItem;
        }

        public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
             // Example: a post with only a Right neighbour collides over 0.625 × 1.12 × 0.25.
             return GetSize(metaData, map, position) + _collisionAddSize;
        }

        public override Vector3 GetCollisionOffset(byte metaData, IMap map, Vector3i position)
        {
            // Starts with the post centred (0.375 on x and z) and drops an axis to 0 so the box
            // reaches the low edge. The X test holds whenever Left connects, and the Z test
            // whenever Back connects. Example: Left only gives x offset 0 with width 0.625,
            // covering 0 to 0.625; Right only keeps 0.375 with width 0.625, covering 0.375 to 1.0.
            var offset = new Vector3(0.5f - HalfSize.x, 0f, 0.5f - HalfSize.z);

            if (CheckNeighborBlock(map, position, Vector3i.Right) && CheckNeighborBlock(map, position, Vector3i.Left) || CheckNeighborBlock(map, position, Vector3i.Left))
                offset -= new Vector3(0.5f - HalfSize.x, 0f, 0f);
            if (CheckNeighborBlock(map, position, Vector3i.Forward) && CheckNeighborBlock(map, position, Vector3i.Back) || CheckNeighborBlock(map, position, Vector3i.Back))
                offset -= new Vector3(0f, 0f, 0.5f - HalfSize.z);

            return offset;
        }

        public override Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
        {
            var offset = Vector3.zero;
            // Each connected side shifts the cursor toward that side by the gap between the block
            // half-width and the box half-width. Example: Right only gives size 0.625, half 0.3125
            // and offset +0.1875. Right and Left give half 0.5, so both shifts are 0.
            var halfSize = GetSize(metaData, map, position) / 2f;

            if (CheckNeighborBlock(map, position, Vector3i.Right))
                offset += new Vector3(0.5f - halfSize.x, 0f, 0f);
            if (CheckNeighborBlock(map, position, Vector3i.Left))
                offset += new Vector3(halfSize.x - 0.5f, 0f, 0f);
            if (CheckNeighborBlock(map, position, Vector3i.Forward))
                offset += new Vector3(0f, 0f, 0.5f - halfSize.z);
            if (CheckNeighborBlock(map, position, Vector3i.Back))
                offset += new Vector3(0f, 0f, halfSize.z - 0.5f);

            return offset;
        }

        public override Vector3 GetCursorSize(byte metaData, IMap map, Vector3i position)
        {
            return GetSize(metaData, map, position) + DefaultCursorSize;
        }

        /// <summary>
        /// Decides whether the fence joins the block at position + direction. A fence gate joins
        /// only across its axis, with the 4 bit (the flag toggled on activation) cleared by &amp;
        /// -5. Values 0 or 2 reject Forward and Back, 1 or 3 reject Right and Left, and other
        /// values fall through to the general rule. Under that rule opaque solid blocks and other
        /// fences connect, stairs never do, and a null block never connects.
        /// </summary>
        public bool CheckNeighborBlock(IMap map, Vector3i position, Vector3i direction)
        {
            BlockData neighbor = map.GetBlockData(position + direction);
            var neighborBlock = map.GetBlock(neighbor.Id);

            if (neighborBlock != null && neighborBlock.ItemCategory == ItemCategory.FenceGates)
            {
                switch (neighbor.Metadata & -5)
                {
                    case 0:
                    case 2:// NS
                        return direction != Vector3i.Forward && direction != Vector3i.Back;
                    case 1:
                    case 3:// EW
                        return direction != Vector3i.Right && direction != Vector3i.Left;
                }
            }
            return neighborBlock != null && (neighborBlock.IsSolid && !neighborBlock.IsTransparent || neighborBlock.ItemCategory == ItemCategory.Fences) && neighborBlock.ItemCategory != ItemCategory.Stairs;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            // Forces the four lowest face bits on before the base check. It then overwrites the
            // base vertex count with a fixed 152 (8 × 19), whichever faces were found.
            byte visibleFace = (byte)(initResult | 15);
            visibleFace = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, visibleFace);
            vertexCount = 8 * 19;

            return visibleFace;
        }
    }
}
