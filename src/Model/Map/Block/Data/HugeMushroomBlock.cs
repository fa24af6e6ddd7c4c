/*
 * Describes huge mushroom blocks in wood material. An Id of 99 selects the brown cap texture and
 * name, and any other Id selects the red ones. GetFace maps metadata to cap, pores or stem for
 * each face: 0 is all pores, 1 to 9 put the cap on Top and some sides, 10 is stem on the sides
 * with pores above and below, 14 is all cap, 15 is all stem, and any other value is all pores.
 * RegisterTexture and UpdateLocalization must run first to fill the rects and names.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class HugeMushroomBlock : Block
	{
		private string _nameBrownHugeMushroom;
		private string _nameRedHugeMushroom;
		private Rect _textureHugeMushroomCap;
		private Rect _textureHugeMushroomPores;
		private Rect _textureStemHugeMushroom;

		public HugeMushroomBlock(byte id)
			: base(id, BlockMaterial.Wood)
		{
		}

		public override int SubBlocksCount
		{
			get
			{
				return 12;
			}
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			switch (metaData)
			{
				case 0:
					return _textureHugeMushroomPores;
				// Metadata 1 to 9 form a 3 × 3 layout: 1 to 3 add Back, 7 to 9 add Front, 1, 4 and
				// 7 add Left, and 3, 6 and 9 add Right. Value 5 puts the cap on Top only.
				case 1:
					return face == CubeFace.Top || face == CubeFace.Left || face == CubeFace.Back
						? _textureHugeMushroomCap
						: _textureHugeMushroomPores;
				case 2:
					return face == CubeFace.Top || face == CubeFace.Back ? _textureHugeMushroomCap : _textureHugeMushroomPores;
				case 3:
					return face == CubeFace.Top || face == CubeFace.Right || face == CubeFace.Back
						? _textureHugeMushroomCap
						: _textureHugeMushroomPores;
				case 4:
					return face == CubeFace.Top || face == CubeFace.Left ? _textureHugeMushroomCap : _textureHugeMushroomPores;
				case 5:
					return face == CubeFace.Top ? _textureHugeMushroomCap : _textureHugeMushroomPores;
				case 6:
					return face == CubeFace.Top || face == CubeFace.Right ? _textureHugeMushroomCap : _textureHugeMushroomPores;
				case 7:
					return face == CubeFace.Top || face == CubeFace.Left || face == CubeFace.Front
						? _textureHugeMushroomCap
						: _textureHugeMushroomPores;
				case 8:
					return face == CubeFace.Top || face == CubeFace.Front ? _textureHugeMushroomCap : _textureHugeMushroomPores;
				case 9:
					return face == CubeFace.Top || face == CubeFace.Right || face == CubeFace.Front
						? _textureHugeMushroomCap
						: _textureHugeMushroomPores;
				case 10:
					return face == CubeFace.Top || face == CubeFace.Bottom ? _textureHugeMushroomPores : _textureStemHugeMushroom;
				case 14:
					return _textureHugeMushroomCap;
				case 15:
					return _textureStemHugeMushroom;
				default:
					return _textureHugeMushroomPores;
			}
		}

		public override string GetName(byte metaData = 0)
		{
			// Both names are kept and chosen by Id on each call, so one class serves both colors.
			return Id == 99 ? _nameBrownHugeMushroom : _nameRedHugeMushroom;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textureHugeMushroomCap = Id == 99 ? atlasResources.GetBlockTextureRect("mushroom_block_brown") : atlasResources.GetBlockTextureRect("mushroom_block_red");
			_textureStemHugeMushroom = atlasResources.GetBlockTextureRect("mushroom_block_stem");
			_textureHugeMushroomPores = atlasResources.GetBlockTextureRect("mushroom_block_inside");
		}

		public override void UpdateLocalization()
		{
			_nameBrownHugeMushroom = LangResources.Get(LangResources.Blocks.HugeBrownMushroom, "Blocks");
			_nameRedHugeMushroom = LangResources.Get(LangResources.Blocks.HugeRedMushroom, "Blocks");
		}
	}
}
