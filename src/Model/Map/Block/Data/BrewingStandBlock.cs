/*
 * Describes a non-cube, transparent block built from a flat base slab and a thin central rod, used
 * both for collision boxes and for picking texture regions. Metadata selects which part a face
 * belongs to: the bottom flag, the top flag, or both together for the bottle pieces, where three
 * potion bits choose the sign of the texture scale per face. RegisterTexture must run before
 * GetFace, GetCrashParticleFace or GetPreviewFace, since they read the rectangles it stores.
 * Visible faces are found by checking the six neighbours.
 */
using UnityEngine;

using System.Collections.Generic;

using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    public class BrewingStandBlock : Block
    {
        /// <summary>
        /// Atlas rectangles set by RegisterTexture; they hold the default Rect until then.
        /// </summary>
        private Rect _textureBottom;
        private Rect _textureSide;
        private Rect _textureItem;

        public BrewingStandBlock(byte id, BlockMaterial material) : base(id, material)
        {
            IsCube = false;
            IsTransparent = true;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateBrewingStandBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        /// <summary>
        /// Tests two boxes, the slab (i == 0) and the rod (i == 1), against the entity box, and
        /// adds each hit only if the block is an obstacle. With a null list it only answers whether
        /// anything collides and returns on the first hit.
        /// </summary>
        public override bool AddCollisionBoxesToList(IMap map, int x, int y, int z, BlockData blockData, AABB entityAABB, List<AABB> collisionList)
        {
            var added = false;
            for (int i = 0; i < 2; ++i)
            {
                var aabb = GetCollisionBoundingBox(x, y, z, i == 0);
                if (aabb != null && entityAABB.IntersectWith(aabb) && blockData.IsObstacle)
                {
                    added = true;
                    if (collisionList != null)
                    {
                        collisionList.Add(aabb);
                    }
                    else
                    {
                        return true;//predcharne ukoncenie
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// Colour comes from the slab's face. The offset is NextDouble()/10 minus
        /// ParticleFaceAdjustFactor, clamped to [0, MaxParticleFaceOffset], and added equally to x
        /// and y.
        /// </summary>
        public override Vector2 GetCrashParticleFace(byte metaData = 0)
        {
            var pieceFace = GetFace(CubeFace.Bottom, CardinalDirections.North, Metadata.BrewingStandBottomInactiveState);
            var offset = Mathf.Clamp((float)Rnd.NextDouble() / 10 - ParticleFaceAdjustFactor, 0, MaxParticleFaceOffset);
            return new Vector2(pieceFace.x + offset, pieceFace.y + offset);
        }

        /// <summary>
        /// Adds the part's offset and size to the block coordinates, e.g. the rod spans (x +
        /// 0.4375, y, z + 0.4375) to (x + 0.5625, y + 0.875, z + 0.5625). Boxes come from the
        /// shared AABB pool.
        /// </summary>
        private AABB GetCollisionBoundingBox(int x, int y, int z, bool bottomPart)
        {
            var offset = GetCollisionOffset(bottomPart);
            var size = GetSize(bottomPart) + offset;
            return AABB.AABBPool.GetAABB(x + offset.x, y + offset.y, z + offset.z, x + size.x, y + size.y, z + size.z);
        }

        private Vector3 GetSize(bool bottomPart = true)
        {
            return bottomPart ? new Vector3(1f, 0.125f, 1f) : new Vector3(0.125f, 0.875f, 0.125f);
        }

        /// <summary>
        /// Always reports the slab's size, whatever the metadata.
        /// </summary>
        public override Vector3 GetSize(byte metaData)
        {
            return GetSize();
        }

        /// <summary>
        /// Only the rod is shifted, by 7/16 on x and z, which centres its 2/16 width in the cell.
        /// </summary>
        private Vector3 GetCollisionOffset(bool bottomPart)
        {
            return bottomPart ? Vector3.zero : new Vector3(7f / 16f, 0f, 7f / 16f); ;
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            return GetSize() + DefaultCursorSize;
        }

        /// <summary>
        /// Masks metaData down to the two part flags. Bottom alone gives stone scaled to 0.375
        /// square on top and bottom, or 0.375 by 0.125 on the sides. Top alone gives the stand
        /// texture scaled to 0.125 wide and moved 14 along x. Neither flag returns the whole stone
        /// rect.
        /// </summary>
        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            var subBlock = metaData & (Metadata.BrewingStandTopInactiveState | Metadata.BrewingStandBottomInactiveState);
            switch (subBlock)
            {
                case Metadata.BrewingStandBottomInactiveState://spodok-neaktivnyj stav
                    switch (face)
                    {
                        case CubeFace.Top:
                        case CubeFace.Bottom:
                            return EnhancedMath.Scale(_textureBottom, 0.375f, 0.375f);
                        default:
                            return EnhancedMath.Scale(_textureBottom, 0.375f, 0.125f);
                    }
                case Metadata.BrewingStandTopInactiveState://vrch-neaktivny stav
                    switch (face)
                    {
                        case CubeFace.Top:
                        case CubeFace.Bottom:
                            return EnhancedMath.Translate(EnhancedMath.Scale(_textureSide, 0.125f, 0.125f), 14, 0);
                        default:
                            return EnhancedMath.Translate(EnhancedMath.Scale(_textureSide, 0.125f, 0.875f), 14, 0);
                    }
                case Metadata.BrewingStandTopInactiveState | Metadata.BrewingStandBottomInactiveState://zaplnena flasa
                    switch (face)
                    {
                        case CubeFace.Front:
                            // Front, Back and Right each read their own potion bit: scale 0.5 when
                            // it is set and -0.5 when it is clear. Every other face always gets
                            // -0.5.
                            return EnhancedMath.Scale(_textureSide, ((metaData & Metadata.BrewingPotionTypeBit1) == Metadata.BrewingPotionTypeBit1) ? 0.5f : -0.5f, 1);
                        case CubeFace.Back:
                            return EnhancedMath.Scale(_textureSide, ((metaData & Metadata.BrewingPotionTypeBit2) == Metadata.BrewingPotionTypeBit2) ? 0.5f : -0.5f, 1);
                        case CubeFace.Right:
                            return EnhancedMath.Scale(_textureSide, ((metaData & Metadata.BrewingPotionTypeBit3) == Metadata.BrewingPotionTypeBit3) ? 0.5f : -0.5f, 1);
                        default:
                            return EnhancedMath.Scale(_textureSide, -0.5f, 1);
                    }
            }
            return _textureBottom;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _textureBottom = atlasResources.GetBlockTextureRect(TexturesName.Stone);
            _textureSide = atlasResources.GetBlockTextureRect("brewing_stand_block");
            _textureItem = atlasResources.GetBlockTextureRect(TexturesName.BrewingStand);
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _textureItem;
        }

        /// <summary>
        /// Starts from initResult with the Top bit forced on and 28 vertices. The index of each
        /// Vector3i.Directions entry is used as its bit. An air or transparent-texture neighbour
        /// sets that bit and adds 16 vertices. A neighbour with Id 255 sets bit 128 and adds none.
        /// Two open sides give 28 + 32 = 60.
        /// </summary>
        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            var result = (byte)(initResult | (1 << (int)CubeFace.Top));
            vertexCount = 28;
            var localPos = Chunk.ToLocalPosition(worldPos);
            var chunkPos = Chunk.ToChunkPosition(worldPos);
            var chunk = map.GetChunk(chunkPos);
            for (var face = 0; face < Vector3i.Directions.Length; face++)
            {
                var faceValue = (byte)(1 << face);
                var pos = localPos + Vector3i.Directions[face];
                BlockData siblingBlockData;
                // Neighbours inside the 16 x SIZE_Y x 16 chunk are read straight from it; the
                // others are looked up by world position through the map.
                if (pos.X >= 0 && pos.X < 16 && pos.Y >= 0 && pos.Y < Chunk.SIZE_Y && pos.Z >= 0 && pos.Z < 16)
                {
                    siblingBlockData = chunk.GetBlockData(pos.X, pos.Y, pos.Z);
                }
                else
                {
                    var siblingWorldPosition = worldPos + Vector3i.Directions[face];
                    siblingBlockData = map.GetBlockData(siblingWorldPosition.X, siblingWorldPosition.Y, siblingWorldPosition.Z);
                }
                if (siblingBlockData.Id == 255)
                {
                    result |= 128;
                }
                else if (siblingBlockData.Id == BlockFactory.AirId || siblingBlockData.IsTransparentTexture)
                {
                    result |= faceValue;
                    vertexCount += 16;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns no particle when the block above is an obstacle; otherwise the particle sits
        /// 6/16 up, at the block's integer x and z.
        /// </summary>
        public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            var abovePosData = map.GetBlockData(pos.X, pos.Y + 1, pos.Z);
            if (abovePosData.IsObstacle)
            {
                return null;
            }

            var position = new Vector3(pos.X, pos.Y + 6f / 16, pos.Z);
            return new ParticleProperty(position, 0, ParticleType.BrewingStand);
        }

        public override bool CanBeOpen
        {
            get { return true; }
        }
    }
}
