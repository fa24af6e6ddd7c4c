/*
 * Configures a plains biome with grass-heavy decorations and a flower picker. The picker's choice
 * depends first on low-frequency noise at the flower's position and then on rand.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools;
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
	public class BiomeGenPlains : BiomeGenBase
	{
		public BiomeGenPlains(IBlockDataFactory blockDataFactory, IBlockSet blockSet, IDecoratorFactory decoratorFactory, byte id, float baseHeight, float heightVariation) : base(blockDataFactory, blockSet, decoratorFactory, id, baseHeight, heightVariation)
		{
			Temperature = 0.8f;
			IsCanPrecipitate = true;
			BiomeDecorator.Decorations = new List<DecoratorsPerChunk>
			                             {
				                             new DecoratorsPerChunk(10, decoratorFactory.CreateDecorator(DecoratorType.Grass)),
				                             new DecoratorsPerChunk(4, decoratorFactory.CreateDecorator(DecoratorType.Flower)),
				                             new DecoratorsPerChunk(7, decoratorFactory.CreateDecorator(DecoratorType.DoublePlants))
			                             };
		}

		public override Couple<byte, byte> PickRandomFlower(System.Random rand, Vector3i position)
		{
			// Dividing by 200 makes the noise change slowly, so neighbouring positions tend to
			// share the same branch; position (400, -200) samples (2, -1).
			float f = PerlinSimplexNoise.Noise(position.X / 200f, position.Z / 200f);

			// Below -0.8, each of the four results in this switch has a one-in-four chance.
			if (f < -0.8f)
			{
				switch (rand.Next(4))
				{
					case 0:
						return new Couple<byte, byte>(BlockFactory.FlowersId, (byte) PoppyBlock.PoppyMetadata.OrangeTulip);
					case 1:
						return new Couple<byte, byte>(BlockFactory.FlowersId, (byte) PoppyBlock.PoppyMetadata.RedTulip);
					case 2:
						return new Couple<byte, byte>(BlockFactory.FlowersId, 7);
					default:
						return new Couple<byte, byte>(BlockFactory.FlowersId, 6);
				}
			}

			// Elsewhere, two calls in three pick Poppy, metadata 3 or metadata 8, each with a 2/9
			// chance; the remaining third falls through to the last return.
			if (rand.Next(3) > 0)
			{
				int i = rand.Next(3);
				return i == 0 ? new Couple<byte, byte>(BlockFactory.FlowersId, (byte) PoppyBlock.PoppyMetadata.Poppy) : (i == 1 ? new Couple<byte, byte>(BlockFactory.FlowersId, 3) : new Couple<byte, byte>(BlockFactory.FlowersId, 8));
			}

			return new Couple<byte, byte>(37, 0);
		}
	}
}
