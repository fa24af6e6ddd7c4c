/*
 * Describes a fire block that draws only the faces leaning against burnable or supporting blocks.
 * CanBePlaced allows fire only next to something that burns or on a non-glass obstacle.
 * GetVisibleFaces applies a similar test to each neighbour to choose faces and the vertex count to
 * reserve. Fire has zero cursor size and emits fire particles at its own cell.
 */
using Planet.Enums;
using Planet.Tools.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class FireBlock : Block
    {
        public FireBlock(byte id)
            : base(id, BlockMaterial.Fire)
        {
            IsCube = false;
            IsSolid = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateFireBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            // Zero size, so no selection box is drawn around fire.
            return Vector3.zero;
        }

        public override Vector2 GetCrashParticleFace(byte metaData = 0)
        {
            return new Vector2(0.975f, 0f);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Keeps the base rect's origin and height but sets its width equal to its height,
            // giving a square region.
            var result = base.GetFace(face, dir, metaData);

            result.width = result.height;
            return result;
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // The support cell is one step from the hit block toward the clicked side, then one
            // down. Placement succeeds when that cell is an obstacle not made of glass, or its
            // material burns, or the hit block's material burns.
            var hitMaterial = map.GetBlockMaterial(hitPosition.X, hitPosition.Y, hitPosition.Z);

            Vector3i offsetPosition = hitPosition + (Vector3i)side + Vector3i.Down;

            var offsetMaterial = map.GetBlockMaterial(offsetPosition.X, offsetPosition.Y, offsetPosition.Z);

            return map.GetBlockData(offsetPosition).IsObstacle && offsetMaterial != BlockMaterial.Glass || offsetMaterial.CanBurn || hitMaterial.CanBurn;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            byte visibleFace = 0;
            var localPos = Chunk.ToLocalPosition(worldPos);
            var chunkPos = Chunk.ToChunkPosition(worldPos);
            var targetChunk = map.GetChunk(chunkPos);

            vertexCount = 0;

            var visible = true;

            // Walks the directions from last to first, and index i owns face bit 1 << i.
            // Neighbours inside the 16 × SIZE_Y × 16 chunk are read from the chunk directly; the
            // rest are read through the map.
            for (int i = Vector3i.Directions.Length - 1; i >= 0; i--)
            {
                var side = Vector3i.Directions[i];
                var directionWorldPos = worldPos + side;
                var faceMask = (byte)(1 << i);
                BlockData directBlockData;

                var localDirectionPos = localPos + Vector3i.Directions[i];

                if (localDirectionPos.X >= 0 && localDirectionPos.X < 16 && localDirectionPos.Y >= 0 && localDirectionPos.Y < Chunk.SIZE_Y && localDirectionPos.Z >= 0 && localDirectionPos.Z < 16)
                {
                    directBlockData = targetChunk.GetBlockData(localDirectionPos.X, localDirectionPos.Y, localDirectionPos.Z);
                }
                else
                {
                    var nearWorldPos = worldPos + Vector3i.Directions[i];
                    directBlockData = map.GetBlockData(nearWorldPos.X, nearWorldPos.Y, nearWorldPos.Z);
                }

                // Id 255 sets only the border bit and chooses no face for that side.
                if (directBlockData.Id == 255)
                {
                    visibleFace |= ChunkRenderer.FACE_MASK_BORDER;
                }
                else
                {
                    // An air or transparent-texture neighbour clears visible. If no side has such
                    // a neighbour, the method returns 0 and the fire draws nothing.
                    if (directBlockData.Id == 0 || directBlockData.IsTransparentTexture)
                    {
                        visible = false;
                        if ((visibleFace & ChunkRenderer.FACE_MASK_SPECIAL_CHECK) == ChunkRenderer.FACE_MASK_SPECIAL_CHECK)
                        {
                            return visibleFace;
                        }
                    }

                    // The floor face needs a burnable block or a non-glass obstacle below, and it
                    // sets the count to 32 outright. Other sides need a burnable neighbour and add
                    // 8 vertices for Up, 4 for the rest.
                    if (side == Vector3i.Down)
                    {
                        var material = map.GetBlockMaterial(directionWorldPos.X, directionWorldPos.Y, directionWorldPos.Z);
                        if (material.CanBurn || directBlockData.IsObstacle && material != BlockMaterial.Glass)
                        {
                            visibleFace |= faceMask;
                            vertexCount = 8 * 4;
                        }
                    }
                    else if (map.GetBlockMaterial(directionWorldPos.X, directionWorldPos.Y, directionWorldPos.Z).CanBurn)
                    {
                        vertexCount += side == Vector3i.Up ? 8 : 4;
                        visibleFace |= faceMask;
                    }
                }
            }

            return visible ? (byte)0 : visibleFace;
        }

        public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            return new ParticleProperty(pos, 0, ParticleType.FireBlock);
        }
    }
}
