/*
 * Builds a slime block as two nested cubes. The outer shell comes from the base builder, and an
 * inner cube inset by 3/16 on every side is added from _innerVertices using the transparent atlas.
 * Build lets the base pass decide whether anything is drawn, then adds all six inner faces with
 * their light. BuildTool makes the held-item mesh the same way, fades the outer shell to partial
 * opacity, and finally maps each atlas to an item material.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class SlimeBlockBuilder : BlockBuilder, ISlimeBlockBuilder
    {
        /// <summary>
        /// Inset from each side of the cell: 3/16 = 0.1875, so the inner cube spans 0.1875 to
        /// 0.8125 on each axis, 10/16 wide.
        /// </summary>
        private const float Offset = 3.0f / 16;
        /// <summary>
        /// Alpha applied to the outer shell's vertex colours in BuildTool; 153 of 255 is 60%
        /// opacity.
        /// </summary>
        private const byte Opacity = 153;
        /// <summary>
        /// Corners are already in cell coordinates 0..1, so they are added at the block position
        /// with no centring correction; each set is read with the same faceIndex as Faces.
        /// </summary>
        private readonly Vector3[][] _innerVertices = new Vector3[][]
        {
            new Vector3[4]{
                new Vector3(Offset, Offset, 1 - Offset),
                new Vector3(Offset, 1 - Offset, 1 - Offset),
                new Vector3(1 - Offset, 1 - Offset, 1 - Offset),
                new Vector3(1 - Offset, Offset, 1 - Offset)
            },
            new Vector3[4]{
                new Vector3(1 - Offset, Offset, Offset),
                new Vector3(1 - Offset, 1 - Offset, Offset),
                new Vector3(Offset, 1 - Offset, Offset),
                new Vector3(Offset, Offset, Offset)
            },
            new Vector3[4]{
                new Vector3(1 - Offset, Offset, 1 - Offset),
                new Vector3(1 - Offset, 1 - Offset, 1 - Offset),
                new Vector3(1 - Offset, 1 - Offset, Offset),
                new Vector3(1 - Offset, Offset, Offset)
            },
            new Vector3[4]{
                new Vector3(Offset, Offset, Offset),
                new Vector3(Offset, 1 - Offset, Offset),
                new Vector3(Offset, 1 - Offset, 1 - Offset),
                new Vector3(Offset, Offset, 1 - Offset)
            },
            new Vector3[4]{
                new Vector3(1 - Offset, 1 - Offset, Offset),
                new Vector3(1 - Offset, 1 - Offset, 1 - Offset),
                new Vector3(Offset, 1 - Offset, 1 - Offset),
                new Vector3(Offset, 1 - Offset, Offset)
            },
            new Vector3[4]{
                new Vector3(Offset, Offset, Offset),
                new Vector3(Offset, Offset, 1 - Offset),
                new Vector3(1 - Offset, Offset, 1 - Offset),
                new Vector3(1 - Offset, Offset, Offset)
            }
        };

        public SlimeBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService,
            IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
        {
            // The outer cube comes first; if the base pass reports nothing to build, the inner
            // cube is skipped too. rgb is not passed on, so the base call uses its default.
            if (!base.Build(localPos, worldPos, map, mesh, onlyLight, blockData, block))
                return false;

            // An undefined mask stops after the outer pass, with no inner faces.
            if (blockData.FacesMask == (int)CubeFaceMask.Undefined)
                return true;

            // The inner faces ignore the face mask: all six are added whenever the outer pass
            // built something.
            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                var face = Faces[faceIndex];

                if (!onlyLight)
                {
                    BuildFace(face, block, localPos, mesh, _innerVertices[faceIndex]);
                }

                var neighborPosition = worldPos + block.GetAlphaCoords(face);
                BuildFaceLight(map, face, neighborPosition, mesh, Color.white, _innerVertices[faceIndex].Length, 0);
            }
            return true;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var zippedQuadsMesh = base.BuildTool(block, metaData);

            // Runs before the inner faces are added, so only the outer shell's colours get the 153
            // alpha.
            for (var i = 0; i < zippedQuadsMesh.Colors.Count; i++)
            {
                var color = zippedQuadsMesh.Colors[i];
                color.a = Opacity;
                zippedQuadsMesh.Colors[i] = color;
            }

            for (var faceIndex = 0; faceIndex < Faces.Length; ++faceIndex)
            {
                var face = Faces[faceIndex];

                // Faces whose texture bounds are Rect.zero have no texture and are left out of the
                // item mesh.
                if (block.GetFace(face, CardinalDirections.North, metaData).Equals(Rect.zero))
                    continue;

                BuildFace(Faces[faceIndex], block, Vector3.zero, zippedQuadsMesh, _innerVertices[faceIndex], metaData);
                BuildSimpleFaceLight(Faces[faceIndex], zippedQuadsMesh, 4);
            }

            // Correct meshes.
            zippedQuadsMesh.ReplaceMaterial(AtlasResources.TransparentAtlas.Type, AtlasResources.BlockItemsMaterial);
            // The inner faces were filed under the transparent atlas and the line above gives them
            // the plain item material, while the outer shell, filed under the block's own atlas,
            // gets the translucent one.
            zippedQuadsMesh.ReplaceMaterial(AtlasResources.GetAtlas(block).Type,
                AtlasResources.TranslucentBlockItemsMaterial);

            return zippedQuadsMesh;
        }

        private void BuildFace(CubeFace face, Block block, Vector3 position, IMeshData mesh, Vector3[] vertices, byte metaData = 0)
        {
            // Always uses the transparent atlas, whatever atlas the block belongs to, and always
            // takes the North-facing texture.
            var indices = mesh.GetIndices(AtlasResources.TransparentAtlas);
            var bounds = block.GetFace(face, CardinalDirections.North, metaData);

            BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
            BuildUtils.AddVertices(mesh.Vertices, vertices, position);
            BuildUtils.AddFaceUV(bounds, mesh.Uv);
        }
    }
}
