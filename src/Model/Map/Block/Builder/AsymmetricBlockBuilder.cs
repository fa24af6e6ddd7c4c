/*
 * Builds a block whose box comes from its metadata, plus a centred preview mesh for the held item.
 * Build checks the face mask first. It then asks the block for direction, size and offset, and for
 * each face in the mask places the vertices before adding light. With onlyLight set, it skips
 * placing vertices and only adds light.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Box of the block's size for its metadata, turned by the block's direction and moved by its
    /// offset; each face is lit from the side it faces once turned.
    /// </summary>
    public class AsymmetricBlockBuilder : BlockBuilder, IAsymmetricBlockBuilder
    {
        public AsymmetricBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
            BlockData blockData, Block block, int rgb = -1)
        {
            var facesMask = blockData.FacesMask;

            // An empty mask returns false with no geometry. An undefined mask, checked next,
            // returns true without adding any geometry either.
            if (facesMask == (int)CubeFaceMask.Empty)
                return false;

            if (facesMask == (int)CubeFaceMask.Undefined)
                return true;

            var direction = block.GetDirection(blockData.Metadata, worldPos);
            var bounds = Bounds2Vertices(block.GetSize(blockData.Metadata));
            var offset = block.GetOffset(blockData.Metadata, worldPos);

            // Under fancy graphics, one dictionary is shared by the light calls of every face of
            // this block. Otherwise null is passed.
            Dictionary<Vector3i, Vector2> calculatedLightPositions = null;
            if (Options.FancyGraphics)
                calculatedLightPositions = new Dictionary<Vector3i, Vector2>();

            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                // Bit faceIndex of the mask enables Faces[faceIndex]; for example, mask 0b000101
                // builds faces 0 and 2 only.
                if ((facesMask & (1 << faceIndex)) == 0)
                    continue;

                var face = Faces[faceIndex];
                var vertices = bounds[faceIndex];

                if (!onlyLight)
                {
                    // Turning happens before the offset is added, so the offset moves the turned
                    // box and is not turned itself. The cast to AsymmetricBlock is only reached
                    // when a direction is set.
                    if (direction != CardinalDirections.None)
                    {
                        var rotation = ((AsymmetricBlock)block).DirectionToRotation(direction);
                        for (var i = 0; i < vertices.Length; i++)
                            vertices[i] = rotation * vertices[i];
                    }

                    for (var i = 0; i < vertices.Length; i++)
                        vertices[i] += offset;

                    BuildFace(face, block, localPos, mesh, vertices, blockData.Metadata);
                }

                // Light is taken for the side the turned face now points to. In light-only mode
                // the vertices stay unturned, but only their count is read here.
                BuildFaceLight(map, block, block.TransformFace(face, direction), worldPos, mesh, vertices.Length,
                    calculatedLightPositions, onlyLight, Color.white, blockData.Metadata);
            }

            return true;
        }

        /// <summary>
        /// The preview is the box of the metadata's size with its centre on the cell's centre.
        /// </summary>
        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var res = MeshDataFactory.Create();
            var size = block.GetSize(metaData);
            var bounds = Bounds2Vertices(size);
            // size / 2f halves each axis, so the box's low corner sits half its size below
            // HalfVector.
            var position = HalfVector - size / 2f;

            for (var i = 0; i < Faces.Length; i++)
            {
                var face = Faces[i];
                // A face whose north-facing texture at this metadata is Rect.zero has nothing to
                // show and is skipped.
                if (block.GetFace(face, CardinalDirections.North, metaData).Equals(Rect.zero))
                    continue;

                BuildFace(face, block, position, res, bounds[i], metaData);
                BuildSimpleFaceLight(face, res);
            }

            // Swaps the block's atlas material for the block items material.
            res.ReplaceMaterial(AtlasResources.GetAtlas(block).Type, AtlasResources.BlockItemsMaterial);
            return res;
        }
    }
}
