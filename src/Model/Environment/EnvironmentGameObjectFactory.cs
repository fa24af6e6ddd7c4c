/*
 * Builds cloud and star game objects. For a cloud, a generated mask texture becomes flat or
 * volumetric mesh data. The vertices are scaled up to world size and copied into a kernel-resolved
 * cloud object's mesh. Volumetric clouds are then shaded gray per face from their normals.
 */
using System.Collections.Generic;
using Ninject;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Tools.Map;
using Planet.View.Environment;
using UnityEngine;

namespace Planet.Model.Environment
{
	public class EnvironmentGameObjectFactory : IEnvironmentGameObjectFactory
	{
		private readonly IKernel _kernel;

		private readonly ICloudTextureGenerator _textureGenerator;
		private readonly ITextureMeshCreator _textureMeshCreator;

		/// <summary>
		/// Gray level per axis-aligned face normal: top faces are brightest, bottom faces darkest,
		/// and the sides fall in between.
		/// </summary>
		private readonly Dictionary<Vector3i, float> _colorMap;

		private const float CloudScale = 4.5f;
		private const float VolumetricCloudThickness = .65f;

		public EnvironmentGameObjectFactory(IKernel kernel, ICloudTextureGenerator textureGenerator, ITextureMeshCreator textureMeshCreator)
		{
			_colorMap = new Dictionary<Vector3i, float>
			{
				{Vector3i.Forward, .8f},
				{Vector3i.Back, .8f},
				{Vector3i.Right, .9f},
				{Vector3i.Left, .9f},
				{Vector3i.Up, 1f},
				{Vector3i.Down, .7f}
			};

			_kernel = kernel;

			_textureGenerator = textureGenerator;
			_textureMeshCreator = textureMeshCreator;
		}

		public ICloudGameObject GetCloud(int cloudSize, float density, IAtlas atlas, bool volumetric)
		{
			// The texture is made at 1/CloudScale of the requested size and the vertices are
			// multiplied back below; for example, cloudSize 90 gives a 20-pixel texture whose mesh
			// spans about 90 units.
			var texture = _textureGenerator.GenerateTexture((int)(cloudSize / CloudScale), density);

			var mesh = volumetric
				? _textureMeshCreator.TextureToMeshData(texture, VolumetricCloudThickness, false, atlas)
				: _textureMeshCreator.TextureToMeshData(texture, atlas);

			// An all-empty mask gives no vertices, and the caller gets null instead of an object.
			if (mesh.Vertices.Count == 0) return null;

			// Scaling
			for (var i = 0; i < mesh.Vertices.Count; i++)
			{
				mesh.Vertices[i] *= CloudScale;
			}

			var gameObject = _kernel.Get<ICloudGameObject>();
			var gMesh = gameObject.MeshFilter.mesh;

			mesh.ToMesh(gMesh, gameObject.Renderer);

			if (volumetric)
			{
				// Add color to vertices
				gMesh.RecalculateNormals();
				var colors = new Color[gMesh.vertexCount];
				var normals = gMesh.normals;
				for (var i = 0; i < normals.Length; i++)
				{
					var n = normals[i];
					// Every cloud face lies on an axis plane, so rounding its normal gives one of
					// the six keys in _colorMap.
					var normal = new Vector3i(MathU.RoundToInt(n.x), MathU.RoundToInt(n.y), MathU.RoundToInt(n.z));
					var colorValue = _colorMap[normal];
					colors[i] = new Color(colorValue, colorValue, colorValue, 1F);
				}
				gMesh.colors = colors;
			}

			return gameObject;
		}

		public IStarGameObject GetStar()
		{
			return _kernel.Get<IStarGameObject>();
		}
	}
}
