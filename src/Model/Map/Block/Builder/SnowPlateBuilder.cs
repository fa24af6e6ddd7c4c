/*
 * Builds a snow plate as an asymmetric block whose per-face quads are derived from its size. The
 * quads are rotated to the block's facing, shifted by its offset, and then textured and lit. The
 * item mesh from the base builder is raised by half a unit. Light is computed on the face as
 * turned by the block's direction, with a rotation cache kept only under fancy graphics.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class SnowPlateBuilder : AsymmetricBlockBuilder, ISnowPlateBuilder
    {
        public SnowPlateBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var meshData = base.BuildTool(block, metaData);
            meshData.Translate(Vector3.up / 2.0f); // Move block to upper
            return meshData;
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            var direction = block.GetDirection(blockData.Metadata);
            // One vertex array per face index, sized from the metadata; the arrays are changed in
            // place below.
            var bounds = Bounds2Vertices(block.GetSize(blockData.Metadata));

            var facesMask = blockData.FacesMask;

            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            var offsetVector = block.GetOffset(blockData.Metadata);

            // Stays null unless fancy graphics is on, so the light step receives either a fresh
            // per-call dictionary or null.
            Dictionary<Vector3i, Vector2> lightRotationDict = null;
            if (Options.FancyGraphics)
                lightRotationDict = new Dictionary<Vector3i, Vector2>();

            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                if ((facesMask & (1 << faceIndex)) != 0)
                {
                    var face = Faces[faceIndex];
                    var vertices = bounds[faceIndex];

                    if (!onlyLight)
                    {
                        // Rotation is applied before the offset, so the offset is added in
                        // unrotated space; blocks with no direction, or that are not an
                        // AsymmetricBlock, keep their quads as given.
                        if (direction != CardinalDirections.None && block is AsymmetricBlock)
                        {
                            var rot = ((AsymmetricBlock) block).DirectionToRotation(direction);

                            for (var i = 0; i < vertices.Length; i++)
                            {
                                vertices[i] = rot*vertices[i];
                            }
                        }

                        for (var i = 0; i < vertices.Length; i++)
                        {
                            vertices[i] += offsetVector;
                        }

                        BuildFace(face, block, localPos, mesh, vertices, blockData.Metadata);
                    }

                    // Light is computed for the face in its rotated direction, at the block's own
                    // world position rather than a neighbour's, and this runs even when onlyLight
                    // skips geometry.
                    var realSide = block.TransformFace(face, direction);
                    BuildFaceLight(map, block, realSide, worldPos, mesh, vertices.Length, lightRotationDict, onlyLight,
                        Color.white, 0);
                }
            }

            return true;
        }
    }
}
