/*
 * Drops of this block always carry metadata 0, whatever the block's metadata is.
 */
using Planet.Model.Singleplayer.Map;
using UnityEngine;

namespace Planet.Model.Singleplayer.Map
{
	internal class HugeMushroomBlockDecorator : BlockDecorator
	{
		public override byte DamageDropped(byte blockMetaData)
		{
			return 0;
		}
	}
}
