/*
 * Describes a cauldron as an open box. Collision uses one box per CubeFace except Top, so entities
 * can enter from above. Walls are 2/16 thick and the floor is 4/16 high. GetFace treats
 * CardinalDirections.None as a request for the interior surfaces: the fluid on top and the inner
 * bottom. Textures must be registered before faces or particles are requested.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class CauldronBlock : Block
    {
        private const float ThicknessFace = 2f / 16;

        public const int FullFillCauldronMetadata = 3;

        private Rect _textureBottom;
        private Rect _textureSide;
        private Rect _textureTop;
        private Rect _textureInternalBottom;
        private Rect _textureItem;
        private Rect _textureFluid;

        public CauldronBlock(byte id, BlockMaterial material) : base(id, material)
        {
            IsTransparent = IsTransparentTexture = true;
            LightOpacity = 0;
            IsCube = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateCauldronBuilder();
        }

        /// <summary>
        /// Loops over as many indices as CubeFace has names and casts each back to CubeFace. Each
        /// box touching the entity is added only when the block is an obstacle; with a null list
        /// the first hit returns true.
        /// </summary>
        public override bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB,
            List<AABB> collisionList)
        {
            var added = false;
            for (int i = 0; i < Enum.GetNames(typeof (CubeFace)).Length; ++i)
            {
                // Not allow collision to top
                if (i == (int) CubeFace.Top)
                {
                    continue;
                }

                var aabb = GetCollisionBoundingBox(x, y, z, (CubeFace) i);
                if (aabb != null && entityAABB.IntersectWith(aabb) && blockData.IsObstacle)
                {
                    added = true;
                    if (collisionList != null)
                    {
                        collisionList.Add(aabb);
                    }
                    else
                    {
                        return true; //predcharne ukoncenie
                    }
                }
            }
            return added;
        }

        private AABB GetCollisionBoundingBox(int x, int y, int z, CubeFace face)
        {
            var offset = GetCollisionOffset(face);
            var size = GetCollisionSize(face) + offset;
            return AABB.AABBPool.GetAABB(x + offset.x, y + offset.y, z + offset.z, x + size.x, y + size.y, z + size.z);
        }

        /// <summary>
        /// Front and Back are full walls thin on z, and Right and Left are thin on x. Any other
        /// face, Bottom included, gets a full-width plate 4/16 high.
        /// </summary>
        private Vector3 GetCollisionSize(CubeFace face)
        {
            switch (face)
            {
                case CubeFace.Front:
                case CubeFace.Back:
                    return new Vector3(1f, 1f, ThicknessFace);
                case CubeFace.Right:
                case CubeFace.Left:
                    return new Vector3(ThicknessFace, 1f, 1f);
                default:
                    return new Vector3(1f, 4f / 16, 1f);
            }
        }

        /// <summary>
        /// Back and Right move to 14/16, so the Front wall covers z 0 to 2/16 and the Back wall
        /// 14/16 to 1; x works the same way.
        /// </summary>
        private Vector3 GetCollisionOffset(CubeFace face)
        {
            switch (face)
            {
                case CubeFace.Back:
                    return new Vector3(0f, 0f, 14f/16);
                case CubeFace.Right:
                    return new Vector3(14f/16, 0f, 0f);
                default:
                    return Vector3.zero;
            }
        }

        public override void RegisterTexture(Atlas.IAtlasResources atlasResources)
        {
            _textureBottom = atlasResources.GetBlockTextureRect(TexturesName.CauldronBottom);
            _textureSide = atlasResources.GetBlockTextureRect(TexturesName.CauldronSide);
            _textureTop = atlasResources.GetBlockTextureRect(TexturesName.CauldronTop);
            // The fluid region is scaled to 14/16 and translated by 2 on both axes.
            _textureFluid = atlasResources.GetBlockTextureRect(TexturesName.Fluid).Scale(14f/16, 14f/16).Translate(2f, 2f);
            _textureInternalBottom = atlasResources.GetBlockTextureRect(TexturesName.CauldronInner);
            _textureItem = atlasResources.GetBlockTextureRect(TextureName);
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _textureItem;
        }

        /// <summary>
        /// Particles use the side texture's origin plus a random offset, clamped to [0,
        /// MaxParticleFaceOffset], on both x and y.
        /// </summary>
        public override Vector2 GetCrashParticleFace(byte metaData = 0)
        {
            var offset = Mathf.Clamp((float) Rnd.NextDouble()/10 - ParticleFaceAdjustFactor, 0, MaxParticleFaceOffset);
            return new Vector2(_textureSide.x + offset, _textureSide.y + offset);
        }

        /// <summary>
        /// Stores currentSubBlock as the low data byte; direction and cursor position are ignored.
        /// </summary>
        public override BlockMetadata GetMetadata(CardinalDirections direction, IMap map, Vector3i cursorPos,
            byte currentSubBlock)
        {
            return new BlockMetadata() {DataLo = currentSubBlock};
        }

        /// <summary>
        /// Every wall face uses the side texture, whatever dir is.
        /// </summary>
        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0)
        {
            switch (face)
            {
                case CubeFace.Front:
                case CubeFace.Back:
                case CubeFace.Right:
                case CubeFace.Left:
                    return _textureSide;
                case CubeFace.Top:
                    return dir == CardinalDirections.None ? _textureFluid : _textureTop;
                case CubeFace.Bottom:
                    return dir == CardinalDirections.None ? _textureInternalBottom : _textureBottom;
                default:
                    return _textureSide;
            }
        }
    }
}
