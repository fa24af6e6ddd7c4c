/*
 * Turns one block into mesh quads. Build checks the faces mask, and for each visible face it
 * appends indices, vertices and UVs through BuildFace, then one colour and one light entry per
 * vertex through a BuildFaceLight overload. With FancyGraphics on, each corner blends the light of
 * the block in front of the face with three neighbour blocks, whose offsets the constructor
 * precomputes, and a dictionary created per Build call caches those lookups. BuildTool makes
 * standalone item meshes, and Bounds2Vertices makes resized cube corners.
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
	public class BlockBuilder : IBlockBuilder
	{
		/// <summary>
		/// Unit-cube corners per face in Faces order (front z=1, back z=0, right x=1, left x=0, top
		/// y=1, bottom y=0), scaled by Bounds2Vertices.
		/// </summary>
		public static readonly Vector3[][] VerticesTemplate =
		{
			new[] {new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 0, 1)},
			new[] {new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 0)},
			new[] {new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0), new Vector3(1, 0, 0)},
			new[] {new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 0, 1)},
			new[] {new Vector3(1, 1, 0), new Vector3(1, 1, 1), new Vector3(0, 1, 1), new Vector3(0, 1, 0)},
			new[] {new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0)}
		};

		/// <summary>
		/// Per face and per corner, the three block offsets whose light that corner blends; built
		/// once from Vertices in the constructor.
		/// </summary>
		private readonly Vector3i[][][] _vertexNeighbourDirections;
		/// <summary>
		/// Brightness multiplier per face, indexed by the face's integer value.
		/// </summary>
		private readonly float[] _baseFaceLight = {0.6f, 0.6f, .8f, .8f, 1f, 0.5f};
		/// <summary>
		/// Occlusion factor indexed by how many neighbour samples were transparent; with three
		/// samples per corner it runs from 0.4 when all are opaque to 0.85 when all are open.
		/// </summary>
		private readonly float[] _ambientOcclusionMap = {0.4f, 0.55f, 0.7f, 0.85f, 1f};
		private readonly Vector3[][] _simpleCubeVertices =
		{
			new[] {new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 0, 1)},
			new[] {new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 0)},
			new[] {new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0), new Vector3(1, 0, 0)},
			new[] {new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(0, 0, 1)},
			new[] {new Vector3(1, 1, 0), new Vector3(1, 1, 1), new Vector3(0, 1, 1), new Vector3(0, 1, 0)},
			new[] {new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0)}
		};

		/// <summary>
		/// Faces[f] matches bit f of the faces mask and index f of Vertices, VerticesTemplate,
		/// _vertexNeighbourDirections and Vector3i.Directions.
		/// </summary>
		protected readonly CubeFace[] Faces =
			{CubeFace.Front, CubeFace.Back, CubeFace.Right, CubeFace.Left, CubeFace.Top, CubeFace.Bottom};

		protected readonly Vector3 HalfVector = new Vector3(0.5f, 0.5f, 0.5f);
		protected readonly ILightCalculationService LightCalcService;
		protected readonly ISunLightService SunLightService;
		protected readonly IMeshDataFactory MeshDataFactory;
		protected readonly IAtlasResources AtlasResources;
		protected readonly IOptions Options;

		public BlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService,
			ISunLightService sunLightService, IMeshDataFactory meshDataFactory, IOptions options)
		{
			LightCalcService = lightCalcService;
			SunLightService = sunLightService;
			MeshDataFactory = meshDataFactory;
			AtlasResources = atlasResources;
			Options = options;

			_vertexNeighbourDirections = new Vector3i[Faces.Length][][];
			for (var i = 0; i < Faces.Length; i++)
			{
				_vertexNeighbourDirections[i] = GetNeighbourBlocksDirections(Vector3i.Directions[i], Vertices[i]);
			}
		}

		protected virtual float[] BaseFaceLight => _baseFaceLight;
		public virtual Vector3[][] Vertices => _simpleCubeVertices;

		/// <summary>
		/// Returns false only for an empty mask. With onlyLight set, no geometry is added, only the
		/// colour and light entries for each visible face.
		/// </summary>
		public virtual bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight,
			BlockData blockData, Block block, int rgb = -1)
		{
			var verts = block.Vertices;
			var mask = blockData.FacesMask;
			var color = BlockColors.ExtractColor(rgb);

			if (mask == 0)
				return false;

			if (mask == 128)
				return true;

		    // Shared by all faces of this block, since neighbouring corners sample the same
		    // positions; only the smooth-light path reads it, so it stays null otherwise.
		    Dictionary<Vector3i, Vector2> calculatedLightPositions = null;

            if (Options.FancyGraphics)
		    {
                calculatedLightPositions = new Dictionary<Vector3i, Vector2>();
            }

            for (var f = 0; f < Faces.Length; f++)
			{
				// Bit f selects Faces[f]; for example mask 17 (bits 0 and 4) draws front and top.
				if ((mask & (1 << f)) == 0) continue;

				var face = Faces[f];
				if(!onlyLight)
					BuildFace(face, block, localPos, mesh, verts[f], blockData.Metadata);
                BuildFaceLight(map, block, face, worldPos, mesh, verts[f].Length, calculatedLightPositions, onlyLight, color, blockData.Metadata);
            }

			return true;
		}

		/// <summary>
		/// Item mesh: faces with a Rect.zero texture are skipped, vertices sit at the origin, light
		/// is the flat face factor, and the atlas material is swapped for the item material.
		/// </summary>
		public virtual IMeshData BuildTool(Block block, byte metaData = 0)
		{
			var res = MeshDataFactory.Create();
			var verts = block.Vertices;

			for (var i = 0; i < Faces.Length; i++)
			{
				var face = Faces[i];
				if (block.GetFace(face, CardinalDirections.North, metaData).Equals(Rect.zero))
					continue;

				BuildFace(face, block, Vector3.zero, res, verts[i], metaData);
				BuildSimpleFaceLight(face, res);
			}
            res.ReplaceMaterial(AtlasResources.GetAtlas(block).Type, AtlasResources.BlockItemsMaterial);
			return res;
		}

		protected void BuildSimpleFaceLight(CubeFace face, IMeshData mesh, int vertexCount = 4)
		{
			var light = BaseFaceLight[(int) face];
			var color = Color.white * light;
			for (var j = 0; j < vertexCount; j++)
			{
				mesh.Colors.Add(color);
			}
		}

		/// <summary>
		/// Indices are added first, based on the current vertex count, so they address the vertices
		/// appended right after; the texture always uses the North orientation.
		/// </summary>
		protected void BuildFace(CubeFace face, Block block, Vector3 position, IMeshData mesh,
			Vector3[] vertices, byte metaData = 0)
		{
			var indices = mesh.GetIndices(AtlasResources.GetAtlas(block));
			var rect = block.GetFace(face, CardinalDirections.North, metaData);
			BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
			BuildUtils.AddVertices(mesh.Vertices, vertices, position);
			BuildUtils.AddFaceUV(rect, mesh.Uv);
		}

        /// <summary>
        /// Flat lighting: every vertex gets the light of the block at alphaCoord divided by 15, and
        /// the colour dimmed by the face factor.
        /// </summary>
        protected virtual void BuildFaceLight(IMap map, CubeFace face, Vector3i alphaCoord, IMeshData mesh, Color color, int vertexCount = 4, byte metadata = 0)
        {
            var light = GetLightData(map, alphaCoord);
            var faceLight = BaseFaceLight[(int)face];
            light /= 15.0f;
            color *= faceLight;
            for (var j = 0; j < vertexCount; j++)
            {
                mesh.Colors.Add(color);
                mesh.Uv1.Add(light);
            }
        }

	    /// <summary>
	    /// aC is the offset to the block this face looks into. Each corner's occlusion factor
	    /// scales the colour, and its averaged light divided by 15 fills the light channel.
	    /// </summary>
	    protected virtual void BuildFaceLight(IMap map, Block block, CubeFace face, Vector3i worldPos,
	        IMeshData mesh, int vertexCount, Dictionary<Vector3i, Vector2> calculatedLightPositions,
            bool onlyLight, Color color, byte metadata = 0)
	{
            var aC = block.GetAlphaCoords(face);

            if (Options.FancyGraphics)
            {
                var fId = (int) face;
                var vLight = new float[vertexCount];
            
                var faceLight = GetLightData(map, worldPos + aC);
                var faceLightMod = BaseFaceLight[fId];
                color *= faceLightMod;

                for (var i = 0; i < vertexCount; i++)
                {
                    var light = GetSmoothLightData(map, faceLight, GetNeighbourBlocksPositions(worldPos, fId, i), calculatedLightPositions);
                    vLight[i] = light.z;

                    mesh.Colors.Add(color * light.z);
                    light /= 15f;
                    mesh.Uv1.Add(light);
                }

                // If corners 0 and 2 together are darker than corners 1 and 3, the quad is split
                // along the other diagonal; skipped with onlyLight, since no indices were just
                // added for this face.
                if (!onlyLight && vLight[0] + vLight[2] < vLight[1] + vLight[3])
                {
                    FlipQuad(mesh, block);
                }
            }
            else
            {
                BuildFaceLight(map, face, worldPos + aC, mesh, color, vertexCount, metadata);
            }
	    }

	    /// <summary>
	    /// Rewrites the last six indices of the block's atlas list, so it must follow this face's
	    /// BuildFace directly; it does nothing when there are fewer than six indices.
	    /// </summary>
	    protected void FlipQuad(IMeshData mesh, Block block)
	    {
            var indices = mesh.GetIndices(AtlasResources.GetAtlas(block));

	        var startIndex = indices.Count - 6;
            if (startIndex < 0)
                return;
			
            indices[startIndex] -= 2;
	        indices[startIndex + 1] += 2;
            indices[startIndex + 2]++;
	        indices[startIndex + 5]++;
	    }

        /// <summary>
        /// Each corner's offset from the centre, normalized, doubled and rounded, becomes a
        /// diagonal with components of ±1. Example with faceNorm (0,0,1) and corner (0,0,1): offset
        /// (-0.5,-0.5,0.5) gives diagonal (-1,-1,1); removing the normal leaves (-1,-1,0), which
        /// gives edge blocks (-1,0,1) and (0,-1,1). All three lie in the layer in front of the
        /// face.
        /// </summary>
        private Vector3i[][] GetNeighbourBlocksDirections(Vector3i faceNorm, Vector3[] vertices)
        {
            var res = new Vector3i[vertices.Length][];

            for (int i = 0; i < vertices.Length; i++)
            {
                var vert = vertices[i];
                vert -= HalfVector;
                var norm = Vector3i.Round(vert.normalized * 2);

                var dirs = new Vector3i[3];
                byte index = 0;
                
                dirs[index++] = norm;
                norm -= faceNorm;

                for (byte j = 0; j < 3 && index < 3; j++)
                {
                    if (norm[j] == 0)
                        continue;

                    dirs[index++] = faceNorm + ExtractDirection(norm, j);
                }

                res[i] = dirs;
            }

            return res;
        }

        protected Vector3i[] GetNeighbourBlocksPositions(Vector3i worldPos, int faceIndex, int vertexIndex)
        {
            var pos = new Vector3i[3];
            var verDirs = _vertexNeighbourDirections[faceIndex][vertexIndex];

            for (byte i = 0; i < verDirs.Length; i++)
            {
                pos[i] = worldPos + verDirs[i];
            }

            return pos;
        }

	    private static Vector3i ExtractDirection(Vector3i directions, byte index)
	    {
	        switch (index)
	        {
                case 0:
	                return new Vector3i(directions.X, 0, 0);
                case 1:
	                return new Vector3i(0, directions.Y, 0);
                case 2:
                    return new Vector3i(0, 0, directions.Z);
	        }

	        return Vector3i.Zero;
	    }

        /// <summary>
        /// Needs the cache that Build creates only with FancyGraphics. Opaque neighbours (sky -1)
        /// are dropped from both sum and count, and the divisor adds one for the face block.
        /// Example: face (4,15) with neighbours (2,15), opaque and (0,15) sums to (6,45); divided
        /// by 3 that is (2,15), and occlusion index 2 gives 0.7.
        /// </summary>
        protected Vector3 GetSmoothLightData(IMap map, Vector2 faceLight, Vector3i[] neighbourBlocks, Dictionary<Vector3i, Vector2> calculatedLightPositions)
	    {
	        var light = faceLight;
	        var counter = 0;
	        for (var i = 0; i < neighbourBlocks.Length; i++)
	        {
	            var wP = neighbourBlocks[i];
	            if (!calculatedLightPositions.ContainsKey(wP))
	            {
	                var newLight = GetLightData(map, wP);
	                calculatedLightPositions.Add(wP, newLight);
	            }

	            var l = calculatedLightPositions[wP];

	            if (!(l.y > -1))
	                continue;

	            light += l;
	            ++counter;
	        }

            light /= (counter + 1);

	        return new Vector3(light.x, light.y, _ambientOcclusionMap[counter]);
	    }

        /// <summary>
        /// Returns (block light, sky light), with sky -1 for a non-transparent block as the marker
        /// GetSmoothLightData skips.
        /// </summary>
        protected Vector2 GetLightData(IMap map, Vector3i alphaCoord)
	    {
	        var res = map.GetBlockData(alphaCoord.X, alphaCoord.Y, alphaCoord.Z);

            // A slab takes its light from the block above it.
            if (map.GetBlock(res.Id) is SlabBlock)
            {
                res = map.GetBlockData(alphaCoord.X, alphaCoord.Y + 1, alphaCoord.Z);
            }

            if (!res.IsTransparent)
	            return new Vector2(res.BlockLight, -1);
	        return new Vector2(res.BlockLight, res.SkyLight);
	    }

        /// <summary>
        /// Scales corners per axis; size (1, 0.5, 1) puts the top face at y = 0.5.
        /// </summary>
        public static Vector3[][] Bounds2Vertices(Vector3 size)
        {
            var faceVertices = new Vector3[VerticesTemplate.GetLength(0)][];
            for (var j = 0; j < VerticesTemplate.Length; j++)
            {
                faceVertices[j] = new Vector3[VerticesTemplate[j].Length];
                for (var l = 0; l < VerticesTemplate[j].Length; l++)
                {
                    var x = VerticesTemplate[j][l].x*size.x;
                    var y = VerticesTemplate[j][l].y*size.y;
                    var z = VerticesTemplate[j][l].z*size.z;

                    faceVertices[j][l] = new Vector3(x, y, z);
                }
            }

            return faceVertices;
        }
    }
}
