/*
 * Describes a flowing fluid whose metadata carries a level: values above 7 flow straight down, and
 * 0 is treated apart from 1 to 7. GetFlowingDirection derives the horizontal flow from
 * neighbouring levels. GetFluidHeightCorrection averages the cells around each top corner into a
 * per-corner value, which SetBuildOffset nudges before use. GetVisibleFaces adds the top face to
 * the FluidBlock result whenever any corner value is non-zero. Variants that are not water emit
 * lava particles.
 */
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using System;
using System.Collections.Generic;
using Planet.Model.Particles;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class FlowingBlock : FluidBlock
    {
        /// <summary>
        /// A small lift that SetBuildOffset adds to the three other corners when exactly one top
        /// corner is non-zero.
        /// </summary>
        private const float BuildOffset = 0.001f;

        private Rect _flowingTexture;
        private Rect _sourceTexture;

        /// <summary>
        /// Initializes a new instance of the <see cref="Planet.Model.Map.Block.Data.FlowingBlock"/> class.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="blockMaterial">Block material.</param>
        public FlowingBlock(byte id, BlockMaterial blockMaterial)
            : base(id, blockMaterial)
        {
        }

        public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            // Water never emits particles, and no particle spawns under an obstacle. The position
            // is jittered on x and z by random.Next(-5, 6) × 0.1, which is −0.5 to 0.5 in 0.1
            // steps, and sits half a block up.
            if (IsWater)
            {
                return null;
            }

            if (map.GetBlockData(pos.X, pos.Y + 1, pos.Z).IsObstacle)
            {
                return null;
            }

            var random = new System.Random();
            var position = new Vector3(pos.X + random.Next(-5, 6) * .1f, pos.Y + 0.5f, pos.Z + random.Next(-5, 6) * .1f);

            return new ParticleProperty(position, 0, ParticleType.Lava);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // CardinalDirections.None selects the atlas texture; every other direction uses the
            // full 0–1 rect set in RegisterTexture.
            return dir == CardinalDirections.None ? _sourceTexture : _flowingTexture;
        }

        public Vector3i GetFlowingDirection(IMap map, Vector3i position, byte metaData = 0)
        {
            // At level 0 the sum points toward same-id neighbours whose metadata is non-zero.
            // Otherwise it points away from neighbours whose low three bits are below this level.
            // Each axis is clamped to −1..1. Example: level 3 with a level-1 neighbour on the
            // Right gives the negated Right direction.
            if (metaData > 7) return Vector3i.Down;
            Vector2i direction = Vector2i.Zero;
            for (var i = 0; i < Vector2i.AllDirections.Length; i++)
            {
                BlockData blockData = map.GetBlockData(position + (Vector3i)Vector2i.AllDirections[i]);
                if (blockData.Id != Id) continue;
                if (metaData == 0)
                {
                    if (blockData.Metadata == 0) continue;
                    direction += Vector2i.AllDirections[i];
                }
                else if ((blockData.Metadata & 7) < metaData)
                {
                    direction -= Vector2i.AllDirections[i];
                }
            }
            return new Vector3i(direction.X.Clamp(-1, 1), 0, direction.Z.Clamp(-1, 1));
        }

        public Dictionary<Vector2i, float> GetFluidHeightCorrection(IMap map, Vector3i worldPos)
        {
            Dictionary<Vector2i, float> dictionary = new Dictionary<Vector2i, float>
            {
                {
                    Vector2i.LeftBack, 0
                },
                {
                    Vector2i.LeftForward, 0
                },
                {
                    Vector2i.RightForward, 0
                },
                {
                    Vector2i.RightBack, 0
                }
            };
            // The keys are copied to a list because the loop writes back into the dictionary.
            var keys = new List<Vector2i>(dictionary.Keys);
            for (int k = 0; k < keys.Count; k++)
            {
                Vector2i direction = keys[k];
                // Each corner key picks a corner point, clamped to 0 or 1 on each axis. The low
                // two bits of i then select the cells at x or x−1 and z or z−1 that share that
                // corner; these include this block's own cell.
                Vector3i position = new Vector3i(worldPos.X + (int)direction.X.Clamp01(), worldPos.Y, worldPos.Z + (int)direction.Z.Clamp01());
                int n = 0;
                float num2 = 0f;
                for (int i = 0; i < Vector2i.Directions.Length; i++)
                {
                    int x = position.X - (i & 1);
                    int z = position.Z - ((i >> 1) & 1);
                    BlockData blockData = map.GetBlockData(new Vector3i(x, position.Y + 1, z));
                    // Fluid directly above any sampled cell forces the corner value to 0.
                    if (blockData.IsFluid)
                    {
                        n = 1;
                        num2 = 0;
                        break;
                    }
                    blockData = map.GetBlockData(new Vector3i(x, position.Y, z));
                    if (blockData.IsFluid)
                    {
                        int metaData = blockData.Metadata;
                        // Levels 0 and 8+ count 11 times. GetFluidHeightPercent gives (level + 1)
                        // / 9 below 8 and 0 from 8 up. Open non-fluid cells add 1, and obstacles
                        // add nothing. Example: own cell at level 0 plus three open cells gives
                        // (11/9 + 3) / 14 ≈ 0.302.
                        if (metaData >= 8 || metaData == 0)
                        {
                            num2 += GetFluidHeightPercent(metaData) * 10f;
                            n += 10;
                        }
                        num2 += GetFluidHeightPercent(metaData);
                        n++;
                    }
                    else if (!blockData.IsObstacle)
                    {
                        num2++;
                        n++;
                    }
                }
                dictionary[direction] = num2 / n;
            }

            dictionary = SetBuildOffset(dictionary);

            return dictionary;
        }

        /// <summary>
        /// Sets build offset if it is required
        /// </summary>
        /// <param name="dictionary">Dictionary of height levels</param>
        /// <returns>Ready to build dictionary of height levels</returns>
        private Dictionary<Vector2i, float> SetBuildOffset(Dictionary<Vector2i, float> dictionary)
        {
            // Counts non-zero diagonal corners, and a second non-zero corner returns the
            // dictionary unchanged. Only exactly one non-zero corner lifts the other three by
            // BuildOffset; all-zero is left as is.
            var hollowIndex = -1;
            for (var i = 0; i < Vector2i.DiagonalDirections.Length; i++)
            {
                if (dictionary[Vector2i.DiagonalDirections[i]].Approximately(0, 1e-6f))
                {
                    continue;
                }

                if (hollowIndex == -1)
                {
                    hollowIndex = i;
                }
                else
                {
                    return dictionary;
                }
            }

            if (hollowIndex != -1)
            {
                for (var i = 0; i < Vector2i.DiagonalDirections.Length; i++)
                {
                    if (i == hollowIndex)
                    {
                        continue;
                    }

                    dictionary[Vector2i.DiagonalDirections[i]] += BuildOffset;
                }
            }

            return dictionary;
        }

        private float GetFluidHeightPercent(int metaData = 0)
        {
            if (metaData >= 8)
            {
                return 0;
            }
            return (metaData + 1) / 9f;
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _sourceTexture;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, out int vertexCount, byte initResult = 0)
        {
            byte visibleFace = base.GetVisibleFaces(blockData, worldPos, map, out vertexCount, initResult);
            // Runs only when the base left the top hidden. The first diagonal corner that is
            // missing from the dictionary or non-zero shows the top and adds its 4 vertices once.
            if ((visibleFace & ChunkRenderer.FACE_MASK_TOP) == 0)
            {
                Dictionary<Vector2i, float> heightCorrect = GetFluidHeightCorrection(map, worldPos);
                for (int j = 0; j < Vector2i.DiagonalDirections.Length; j++)
                {
                    Vector2i k = Vector2i.DiagonalDirections[j];
                    if (heightCorrect.ContainsKey(k) && heightCorrect[k].Approximately(0, 1e-6f))
                    {
                        continue;
                    }
                    visibleFace |= ChunkRenderer.FACE_MASK_TOP;
                    vertexCount += 4;
                    return visibleFace;
                }
            }
            return visibleFace;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateFlowingBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _flowingTexture = new Rect(0f, 0f, 1f, 1f);
            _sourceTexture = atlasResources.GetBlockTextureRect(TextureName);
        }
    }
}
