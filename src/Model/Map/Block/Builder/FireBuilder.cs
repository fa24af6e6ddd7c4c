/*
 * Turns a fire block into upright, leaning and sloping top quads in a block mesh, chosen by bits
 * of the block's face mask. Build adds geometry through the base BuildFace unless only light is
 * requested. It pairs every quad with a BuildFaceLight call, so light stays in step with the
 * vertices. BuildTool makes no item mesh.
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
	public class FireBuilder : BlockBuilder, IFireBuilder, IBlockBuilder
	{
		/// <summary>
		/// Eight quads 1.5 units tall. Entries 0 to 3 stand upright, 0.001 inside each wall.
		/// Entries 4 to 7 lean from 0.1 or 0.9 at the base to the opposite wall at the top: entry
		/// 4, for example, runs from z 0.1 at the base up to z 0.999.
		/// </summary>
		private readonly Vector3[][] _vertices = new Vector3[8][]
		{
			new Vector3[4]
			{
				new Vector3(0.001f, 0f, 0.999f),
				new Vector3(0.001f, 1.5f, 0.999f),
				new Vector3(0.999f, 1.5f, 0.999f),
				new Vector3(0.999f, 0f, 0.999f)
			},
			new Vector3[4]
			{
				new Vector3(0.999f, 0f, 0.001f),
				new Vector3(0.999f, 1.5f, 0.001f),
				new Vector3(0.001f, 1.5f, 0.001f),
				new Vector3(0.001f, 0f, 0.001f)
			},
			new Vector3[4]
			{
				new Vector3(0.999f, 0f, 0.999f),
				new Vector3(0.999f, 1.5f, 0.999f),
				new Vector3(0.999f, 1.5f, 0.001f),
				new Vector3(0.999f, 0f, 0.001f)
			},
			new Vector3[4]
			{
				new Vector3(0.001f, 0f, 0.001f),
				new Vector3(0.001f, 1.5f, 0.001f),
				new Vector3(0.001f, 1.5f, 0.999f),
				new Vector3(0.001f, 0f, 0.999f)
			},
			new Vector3[4]
			{
				new Vector3(0.001f, 0f, 0.1f),
				new Vector3(0.001f, 1.5f, 0.999f),
				new Vector3(0.999f, 1.5f, 0.999f),
				new Vector3(0.999f, 0f, 0.1f)
			},
			new Vector3[4]
			{
				new Vector3(0.999f, 0f, 0.9f),
				new Vector3(0.999f, 1.5f, 0.001f),
				new Vector3(0.001f, 1.5f, 0.001f),
				new Vector3(0.001f, 0f, 0.9f)
			},
			new Vector3[4]
			{
				new Vector3(0.9f, 0f, 0.999f),
				new Vector3(0.001f, 1.5f, 0.999f),
				new Vector3(0.001f, 1.5f, 0.001f),
				new Vector3(0.9f, 0f, 0.001f)
			},
			new Vector3[4]
			{
				new Vector3(0.1f, 0f, 0.001f),
				new Vector3(0.999f, 1.5f, 0.001f),
				new Vector3(0.999f, 1.5f, 0.999f),
				new Vector3(0.1f, 0f, 0.999f)
			}
		};

		/// <summary>
		/// Two quads that slope from y 1 at one edge down to y 0.5 at the opposite edge, in
		/// opposite directions, so they cross.
		/// </summary>
		private readonly Vector3[][] _topVertices = new Vector3[2][]
		{
			new Vector3[4]
			{
				new Vector3(0.999f, 1f, 0.001f),
				new Vector3(0.999f, 0.5f, 0.999f),
				new Vector3(0.001f, 0.5f, 0.999f),
				new Vector3(0.001f, 1f, 0.001f)
			},
			new Vector3[4]
			{
				new Vector3(0.999f, 1f, 0.999f),
				new Vector3(0.999f, 0.5f, 0.001f),
				new Vector3(0.001f, 0.5f, 0.001f),
				new Vector3(0.001f, 1f, 0.999f)
			}
		};

		public override Vector3[][] Vertices
		{
			get
			{
				return _vertices;
			}
		}

		public FireBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
			: base(atlasResources, lightCalcService, sunLightService, meshDataFactory, options)
		{
		}

		public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, int rgb = -1)
		{
			// Geometry is read from the block's own Vertices, but the loop bounds come from this
			// builder's arrays, so in the 0x20 case block.Vertices needs at least eight entries.
			Vector3[][] vertices = block.Vertices;
			byte facesMask = blockData.FacesMask;
			// An empty mask returns false, meaning nothing was drawn; a mask of exactly 128
			// returns true and adds no geometry.
			if (facesMask == 0)
			{
				return false;
			}
			if (facesMask == 128)
			{
				return true;
			}
			// Exists only with fancy graphics, and otherwise null is passed; one instance serves
			// every light call for this block.
			Dictionary<Vector3i, Vector2> dictionary = null;
			if (Options.FancyGraphics)
			{
				dictionary = new Dictionary<Vector3i, Vector2>();
			}
			// Bit 0x20 draws all eight quads whatever the side bits say, then returns early. Faces
			// wrap modulo the side count: with six Faces the modulus is 4, so quad 5 uses
			// Faces[1].
			if ((facesMask & 0x20) == 32)
			{
				for (int i = 0; i < Vertices.Length; i++)
				{
					int num = i % (Faces.Length - 2);
					CubeFace face = Faces[num];
					if (!onlyLight)
					{
						BuildFace(face, block, localPos, mesh, vertices[i], blockData.Metadata);
					}
					BuildFaceLight(map, block, face, worldPos, mesh, vertices[i].Length, dictionary, onlyLight, Color.white);
				}
				return true;
			}
			// Bit 0x10 adds both sloping top quads, then falls through to the side bits.
			if ((facesMask & 0x10) == 16)
			{
				for (int j = 0; j < _topVertices.Length; j++)
				{
					if (!onlyLight)
					{
						BuildFace(CubeFace.Top, block, localPos, mesh, _topVertices[j], blockData.Metadata);
					}
					BuildFaceLight(map, block, CubeFace.Top, worldPos, mesh, _topVertices[j].Length, dictionary, onlyLight, Color.white);
				}
			}
			// Bit k draws Faces[k] with the upright quad at index k, and the last two faces are
			// left out of this loop; a mask of 5 draws quads 0 and 2.
			for (int k = 0; k < Faces.Length - 2; k++)
			{
				int num2 = 1 << k;
				if ((facesMask & num2) == num2)
				{
					CubeFace face2 = Faces[k];
					if (!onlyLight)
					{
						BuildFace(face2, block, localPos, mesh, vertices[k], blockData.Metadata);
					}
					BuildFaceLight(map, block, face2, worldPos, mesh, vertices[k].Length, dictionary, onlyLight, Color.white);
				}
			}
			return true;
		}

		public override IMeshData BuildTool(Block block, byte metaData = 0)
		{
			return MeshData.Empty;
		}
	}
}
