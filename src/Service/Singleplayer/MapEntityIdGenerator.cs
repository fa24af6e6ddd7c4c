/*
 * Hands out map entity ids counting down from -2; the atomic decrement gives concurrent callers
 * distinct ids.
 */
namespace Planet.Service.Singleplayer
{
    using System.Threading;

    public class MapEntityIdGenerator
    {
        private static long _mapEntityId = -1;

        public MapEntityIdGenerator()
        {
        }

        public static long NextId
        {
            get
            {
                return Interlocked.Decrement(ref _mapEntityId);
            }
        }
    }
}
