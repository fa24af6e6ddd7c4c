/*
 * Describes a small plant with three variants. Metadata 0, 1 and 2 index the same slot in the
 * texture names, sizes, half sizes, texture rects and localized names. GetFace, GetSize, GetOffset
 * and GetName fall back to slot 0 when metadata is out of range. RegisterTexture fills the rects,
 * and UpdateLocalization fills the static GrassNames, which every instance shares.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class GrassBlock : PlantBlock
	{
		private static readonly string[] TextureNames = new[] {"deadbush", "grass", "fern"};
		private static readonly Vector3[] Size = new[]
			{
				new Vector3(0.75f, 0.85f, 0.75f), new Vector3(1f, 0.5f, 1f), new Vector3(0.8f, 0.8f, 0.8f)
			};

		private const float _crashParticleOffsetX = 0.025f;
		private const float _crashParticleOffsetY = 0.015f;

		/// <summary>
		/// Half of each size, used by GetOffset to center the plant in its cell.
		/// </summary>
		private readonly Vector3[] _halfSize = new Vector3[]
			{
				Size[0] / 2, Size[1] / 2, Size[2] / 2
			};

		private readonly Rect[] _textures = new Rect[3];
		public static string[] GrassTypes = new[] { LangResources.Blocks.Shrub, LangResources.Blocks.TallGrass, LangResources.Blocks.Fern };
		public static string[] GrassNames = new string[GrassTypes.Length];

		public GrassBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return _textures.Length <= metaData ? _textures[0] : _textures[metaData];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (var i = 0; i < TextureNames.Length; i++)
			{
				_textures[i] = atlasResources.GetBlockTextureRect(TextureNames[i]);
			}
		}

		public override int SubBlocksCount
		{
			get
			{
				return GrassTypes.Length;
			}
		}

		public override bool IsValidMetadata(short metadata)
		{
			// Only 1 and 2 pass: zero is rejected, as is any value at or above the three variants.
			return metadata != 0 && metadata < SubBlocksCount;
		}

		public override Vector3 GetSize(byte metaData)
		{
			return Size.Length > metaData ?Size[metaData] : Size[0];
		}

		public override Vector3 GetOffset(byte metaData)
		{
			// For example, metadata 0 has width 0.75 and half width 0.375, so the offset is
			// (0.125, 0, 0.125).
			return Size.Length > metaData ? new Vector3(0.5f - _halfSize[metaData].x, 0f, 0.5f - _halfSize[metaData].z) : new Vector3(0.5f - _halfSize[0].x, 0f, 0.5f - _halfSize[0].z);
		}

		public override string GetName(byte metaData = 0)
		{
			return GrassTypes.Length <= metaData ? GrassNames[0] : GrassNames[metaData];
		}

		public override Vector2 GetCrashParticleFace(byte metaData = 0)
		{
			// Shifts the sample point a little into the left preview face rect.
			return new Vector2(
				GetPreviewFace(CubeFace.Left, metaData).x + _crashParticleOffsetX,
				GetPreviewFace(CubeFace.Left, metaData).y + _crashParticleOffsetY);
		}

		public override void UpdateLocalization()
		{
			for (var i = 0; i < GrassTypes.Length; i++)
			{
				GrassNames[i] = LangResources.Get(GrassTypes[i], "Blocks");
			}
		}

		public enum GrassMetadata
		{
			Shrub,
			Grass,
			Fern
		}
	}
}
