/*
 * Sets the dropped item's damage value to the low two bits of block metadata; for example,
 * metadata 6 gives 2.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Singleplayer.Map
{
	public class LogBlockDecorator : BlockDecorator
    {
		public LogBlockDecorator()
		{
		}

        public override byte DamageDropped(byte blockMetaData)
        {
            return (byte)(blockMetaData & 3);
        }
    }
}
