/*
 * Places a torch's cross-shaped quads, using the block's metadata to choose between an upright
 * torch and one tilted 30 degrees and shifted toward one of four sides.
 */
using System;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class TorchBuilder : CrossBuilder, ITorchBuilder
    {
        public TorchBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
            ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options) : base(atlasResources,
            lightCalcService, sunLightService, meshDataFactory, options)
        {
        }

        protected override void AddVertices(Vector3 localPos, IMeshData mesh, BlockData blockData)
        {
            // Metadata 1 to 4 tilt the torch, and any other value leaves it upright with no shift.
            // For example, 4 tilts it -30 degrees about X, moves it 0.6 along Z and lowers it by
            // 0.1.
            var metadata = blockData.Metadata;
            var rotation = Quaternion.identity;
            var correctionPosition = Vector3.zero;

            switch (metadata)
            {
                case 4:
                    rotation = Quaternion.Euler(-30f, 0, 0);
                    correctionPosition = new Vector3(0, -0.1f, 0.6f);
                    break;
                case 3:
                    rotation = Quaternion.Euler(30f, 0, 0);
                    correctionPosition = new Vector3(0, 0.4f, -0.45f);
                    break;
                case 2:
                    rotation = Quaternion.Euler(0, 0, 30f);
                    correctionPosition = new Vector3(0.6f, -0.1f, 0);
                    break;
                case 1:
                    rotation = Quaternion.Euler(0, 0, -30f);
                    correctionPosition = new Vector3(-0.45f, 0.4f, 0);
                    break;
            }

            // Copies the inherited vertices before rotating, so the shared array stays unrotated
            // for later blocks.
            var vertices = new Vector3[Vertices.Length];
            Array.Copy(Vertices, vertices, Vertices.Length);
            for (var i = 0; i < Vertices.Length; i++)
            {
                vertices[i] = rotation * vertices[i];
            }

            BuildUtils.AddVertices(mesh.Vertices, vertices, localPos + correctionPosition);
        }
    }
}
