/*
 * Flower block with nine variants selected by metadata. Each variant's localization key, name,
 * texture name, size and half size sit in parallel arrays indexed by the same value, so adding a
 * variant means extending all of them and SubBlocksCount. Size, offset and name clamp out-of-range
 * metadata to variant 0.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class PoppyBlock : FlowerBlock
	{
		/// <summary>
		/// Values are indexes into the parallel arrays below.
		/// </summary>
		public enum PoppyMetadata
		{
			Poppy = 0,
			BlueOrchid = 1,
			Allum = 2,
			AzureBluet = 3,
			RedTulip = 4,
			OrangeTulip = 5,
			WhiteTulip = 6,
			PinkTulip = 7,
			OxeyeDaisy = 8
		}

		public static string[] BlockFlowerTypes =
		{
			LangResources.Blocks.Poppy,
			LangResources.Blocks.BlueOrchid,
			LangResources.Blocks.Allium,
			LangResources.Blocks.AzureBluet,
			LangResources.Blocks.RedTulip,
			LangResources.Blocks.OrangeTulip,
			LangResources.Blocks.WhiteTulip,
			LangResources.Blocks.PinkTulip,
			LangResources.Blocks.OxeyeDaisy
		};

		/// <summary>
		/// Public and shared; filled by UpdateLocalization and also used as the length bound for
		/// clamping.
		/// </summary>
		public static string[] BlockFlowerNames = new string[BlockFlowerTypes.Length];

		private static readonly string[] BlockFlowerTextures = new string[]
		{
			"poppy",
			"blue_orchid",
			"allium",
			"azure_bluet",
			"red_tulip",
			"orange_tulip",
			"white_tulip",
			"pink_tulip",
			"oxeye_daisy"
		};

		/// <summary>
		/// Width, height and depth of each variant's box, in PoppyMetadata order.
		/// </summary>
		private static readonly Vector3[] Size = new[]
		{
			new Vector3(0.39f, 0.71f, 0.39f),
			new Vector3(0.62f, 0.69f, 0.62f),
			new Vector3(0.5f, 0.6f, 0.5f),
			new Vector3(0.4f, 0.5f, 0.4f),
			new Vector3(0.4f, 0.78f, 0.4f),
			new Vector3(0.4f, 0.78f, 0.4f),
			new Vector3(0.4f, 0.78f, 0.4f),
			new Vector3(0.4f, 0.78f, 0.4f),
			new Vector3(0.23f, 0.64f, 0.23f)
		};

		/// <summary>
		/// Precomputed halves used to center each box in the cell.
		/// </summary>
		private static readonly Vector3[] HalfSize = new[]
		{
			Size[0] / 2f,
			Size[1] / 2f,
			Size[2] / 2f,
			Size[3] / 2f,
			Size[4] / 2f,
			Size[5] / 2f,
			Size[6] / 2f,
			Size[7] / 2f,
			Size[8] / 2f
		};

		private readonly Rect[] _textures = new Rect[BlockFlowerTypes.Length];

		public PoppyBlock(byte id)
			: base(id)
		{
		}

		public override bool IsValidMetadata(short metadata)
		{
			return metadata < SubBlocksCount;
		}

		public override Vector3 GetSize(byte metaData)
		{
			if (metaData >= BlockFlowerNames.Length)
			{
				metaData = 0;
			}

			//Сохраняем нормализацию данных, чтоб блок отображался в списке крафта!
			return Size[metaData];
		}

		/// <summary>
		/// Example: oxeye daisy (8) has a half width of 0.115, giving an offset of 0.385 on x and
		/// z.
		/// </summary>
		public override Vector3 GetOffset(byte metaData)
		{
			if (metaData >= BlockFlowerNames.Length)
			{
				metaData = 0;
			}

			return new Vector3(0.5f - HalfSize[metaData].x, 0f, 0.5f - HalfSize[metaData].z);
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// The bound check uses the texture-name array; every per-variant array here has nine
			// entries.
			return metaData < BlockFlowerTextures.Length ? _textures[metaData] : _textures[0];
		}

		public override int SubBlocksCount
		{
			// Fixed at 9 to match the arrays; IsValidMetadata accepts values below this.
			get { return 9; }
		}

		public override string GetName(byte metaData = 0)
		{
			if (metaData >= BlockFlowerNames.Length)
			{
				metaData = 0;
			}

			return BlockFlowerNames[metaData];
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < BlockFlowerTypes.Length; i++)
			{
				BlockFlowerNames[i] = LangResources.Get(BlockFlowerTypes[i], "Blocks");
			}
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int i = 0; i < BlockFlowerTypes.Length; i++)
			{
				_textures[i] = atlasResources.GetBlockTextureRect(BlockFlowerTextures[i]);
			}
		}
	}
}
