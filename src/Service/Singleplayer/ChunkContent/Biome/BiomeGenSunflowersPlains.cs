/*
 * Inherits every plains setting and the flower picker, changing only the double grass picker. That
 * picker ignores rand and position and always returns DoublePlantsId with metadata 0.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenSunflowersPlains : BiomeGenPlains
	{
		public BiomeGenSunflowersPlains(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
		}

		public override Couple<byte, byte> PickRandomDoubleGrass(System.Random rand, Vector3i position)
		{
			return new Couple<byte, byte>(BlockFactory.DoublePlantsId, 0);
		}
	}
}
