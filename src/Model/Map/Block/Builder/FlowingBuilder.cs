/*
 * Builds water or lava blocks as a unit cube whose top corners can be lowered and whose face
 * textures are turned to follow the flow. Build reads the flow direction and the per-corner height
 * drop from the FlowingBlock once. Then, for each face set in the mask, it adds geometry through
 * the private BuildFace unless only light is wanted, and light sampled from the neighbour cell.
 * BuildTool reuses BuildFace with no height drop to make an item mesh and picks an opaque or
 * translucent material.
 */
using System.Collections.Generic;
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
	public class FlowingBuilder : BlockBuilder, IFlowingBuilder, IBlockBuilder
	{
		private const byte Opacity = 153;

		/// <summary>
		/// Cube centred on the origin, so the quarter turns in BuildFace keep each face in its own
		/// plane; _correction then shifts the cube into the 0 to 1 cell.
		/// </summary>
		private readonly Vector3[][] _vertices = new Vector3[6][]
		{
			new Vector3[4]
			{
				new Vector3(-0.5f, 0.5f, 0.5f),
				new Vector3(0.5f, 0.5f, 0.5f),
				new Vector3(0.5f, -0.5f, 0.5f),
				new Vector3(-0.5f, -0.5f, 0.5f)
			},
			new Vector3[4]
			{
				new Vector3(0.5f, 0.5f, -0.5f),
				new Vector3(-0.5f, 0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f, -0.5f),
				new Vector3(0.5f, -0.5f, -0.5f)
			},
			new Vector3[4]
			{
				new Vector3(0.5f, 0.5f, 0.5f),
				new Vector3(0.5f, 0.5f, -0.5f),
				new Vector3(0.5f, -0.5f, -0.5f),
				new Vector3(0.5f, -0.5f, 0.5f)
			},
			new Vector3[4]
			{
				new Vector3(-0.5f, 0.5f, -0.5f),
				new Vector3(-0.5f, 0.5f, 0.5f),
				new Vector3(-0.5f, -0.5f, 0.5f),
				new Vector3(-0.5f, -0.5f, -0.5f)
			},
			new Vector3[4]
			{
				new Vector3(-0.5f, 0.5f, 0.5f),
				new Vector3(-0.5f, 0.5f, -0.5f),
				new Vector3(0.5f, 0.5f, -0.5f),
				new Vector3(0.5f, 0.5f, 0.5f)
			},
			new Vector3[4]
			{
				new Vector3(-0.5f, -0.5f, -0.5f),
				new Vector3(-0.5f, -0.5f, 0.5f),
				new Vector3(0.5f, -0.5f, 0.5f),
				new Vector3(0.5f, -0.5f, -0.5f)
			}
		};

		private readonly Vector3 _correction = new Vector3(0.5f, 0.5f, 0.5f);

		public override Vector3[][] Vertices
		{
			get
			{
				return _vertices;
			}
		}

		public FlowingBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
			: base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
		{
		}

		public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
		{
			// Throws if the block is not a FlowingBlock.
			FlowingBlock flowingBlock = (FlowingBlock)block;
			byte facesMask = blockData.FacesMask;
			if (facesMask == 0)
			{
				return false;
			}
			if (facesMask == 128)
			{
				return true;
			}
			Vector3i flowingDirection = flowingBlock.GetFlowingDirection(map, worldPos, blockData.Metadata);
			Dictionary<Vector2i, float> fluidHeightCorrection = flowingBlock.GetFluidHeightCorrection(map, worldPos);
			for (int i = 0; i < Faces.Length; i++)
			{
				// Bit i selects Faces[i] and its quad. Light is sampled at worldPos offset by
				// GetAlphaCoords for that face.
				if ((facesMask & (1 << i)) != 0)
				{
					CubeFace cubeFace = Faces[i];
					if (!onlyLight)
					{
						BuildFace(cubeFace, flowingBlock, localPos, mesh, fluidHeightCorrection, blockData.Metadata, flowingDirection);
					}
					Vector3i worldPos2 = worldPos + block.GetAlphaCoords(cubeFace);
					BuildFaceLight(map, cubeFace, worldPos2, mesh, Color.white, Vertices[i].Length);
				}
			}
			return true;
		}

		public override IMeshData BuildTool(Block block, byte metaData = 0)
		{
			IMeshData meshData = MeshDataFactory.Create();
			for (int i = 0; i < Faces.Length; i++)
			{
				CubeFace cubeFace = Faces[i];
				// Faces whose texture rect is Rect.zero are skipped. Each kept face gets exactly
				// one set of simple light colours, so colours line up with vertices.
				if (!block.GetFace(cubeFace, CardinalDirections.None, metaData).Equals(Rect.zero))
				{
					BuildFace(cubeFace, block, Vector3.zero, meshData, new Dictionary<Vector2i, float>(), metaData);
					BuildSimpleFaceLight(cubeFace, meshData);
				}
			}
			// Block id 8 gets alpha 153 on every colour and the translucent item material; any
			// other id gets the opaque item material.
			if (block.Id == 8)
			{
				for (int j = 0; j < meshData.Colors.Count; j++)
				{
					Color32 value = meshData.Colors[j];
					value.a = 153;
					meshData.Colors[j] = value;
				}
				meshData.ReplaceMaterial(AtlasResources.GetAtlas(block).Type, AtlasResources.TranslucentBlockItemsMaterial);
			}
			else
			{
				meshData.ReplaceMaterial(AtlasResources.GetAtlas(block).Type, AtlasResources.BlockItemsMaterial);
			}
			return meshData;
		}

		private void BuildFace(CubeFace face, Block block, Vector3 localPos, IMeshData mesh, Dictionary<Vector2i, float> heightCorrection, byte metaData = 0, Vector3i flowingDirection = default(Vector3i))
		{
			// Straight flow uses the water or lava atlas. When both X and Z are non-zero, the 45
			// variants are used. When there is no flow, the block's own atlas is used, and GetFace
			// is called with CardinalDirections.All.
			IAtlas atlas = block.IsWater ? AtlasResources.WaterAtlas : AtlasResources.LavaAtlas;
			if (flowingDirection.X != 0 && flowingDirection.Z != 0)
			{
				atlas = (block.IsWater ? AtlasResources.Water45Atlas : AtlasResources.Lava45Atlas);
			}
			else if (flowingDirection == Vector3i.Zero)
			{
				atlas = AtlasResources.GetAtlas(block);
			}
			List<int> indices = mesh.GetIndices(atlas);
			Rect face2 = block.GetFace(face, (flowingDirection == Vector3i.Zero) ? CardinalDirections.All : CardinalDirections.None, metaData);
			// The angles go to Quaternion.Euler(y, x, z), so y turns about X, x about Y and z
			// about Z. Each case turns a face only about its own normal, so the face stays in its
			// plane and only its corners, and so its texture, rotate. The top turns 90, 180 or 270
			// for back, left and forward flows.
			Vector2i vector2i = (Vector2i)flowingDirection;
			int y = (vector2i == Vector2i.RightBack && face == CubeFace.Left) ? 180 : 0;
			int x = 0;
			int z = (vector2i == Vector2i.RightBack && (face == CubeFace.Front || face == CubeFace.Back)) ? 90 : 0;
			if (vector2i == Vector2i.Back || vector2i == Vector2i.LeftBack)
			{
				y = ((vector2i == Vector2i.LeftBack && (face == CubeFace.Left || face == CubeFace.Right)) ? 90 : 0);
				x = ((face == CubeFace.Top) ? 90 : 0);
				z = ((vector2i == Vector2i.LeftBack && face == CubeFace.Front) ? 180 : 0);
			}
			else if (vector2i == Vector2i.Left || vector2i == Vector2i.LeftForward)
			{
				y = ((vector2i == Vector2i.LeftForward && face == CubeFace.Right) ? 180 : 0);
				x = ((face == CubeFace.Top) ? 180 : 0);
				z = ((vector2i == Vector2i.LeftForward && (face == CubeFace.Front || face == CubeFace.Back)) ? (-90) : 0);
			}
			else if (vector2i == Vector2i.Forward || vector2i == Vector2i.RightForward)
			{
				y = ((vector2i == Vector2i.RightForward && (face == CubeFace.Left || face == CubeFace.Right)) ? (-90) : 0);
				x = ((face == CubeFace.Top) ? 270 : 0);
				z = ((vector2i == Vector2i.RightForward && face == CubeFace.Back) ? 180 : 0);
			}
			// Indices use the vertex count before this face's corners are appended, so they point
			// at the four vertices added below.
			BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
			Vector3[] array = new Vector3[4];
			for (int i = 0; i < array.Length; i++)
			{
				Vector3 vector = Vertices[(int)face][i];
				array[i] = Quaternion.Euler(y, x, z) * vector;
				// Only corners above the centre are lowered, keyed by the signs of X and Z: corner
				// (0.5, 0.5, -0.5) reads entry (1, -1). A non-empty table must hold every top
				// corner's key.
				if (heightCorrection.Count != 0 && array[i].y > 0f)
				{
					array[i] -= new Vector3(0f, heightCorrection[new Vector2i((int)MathU.Sign(array[i].x), (int)MathU.Sign(array[i].z))]);
				}
			}
			// For example, corner (-0.5, 0.5, 0.5) lands at localPos + (0, 1, 1).
			BuildUtils.AddVertices(mesh.Vertices, array, localPos + _correction);
			BuildUtils.AddFaceUV(face2, mesh.Uv);
		}
	}
}
