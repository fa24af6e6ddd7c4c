/*
 * A decorator that asks the shared IPutBlockMobSpawner to try a spawn at the world position where
 * its block is put.
 */
using Planet.Service.SinglePlayer;
using Planet.Tools.Map;

namespace Planet.Model.Singleplayer.Map
{
    public class MobSpawnerBlockDecorator : BlockDecorator
    {
        private readonly IPutBlockMobSpawner _putBlockMobSpawner;
        public MobSpawnerBlockDecorator(IPutBlockMobSpawner putBlockMobSpawner)
        {
            _putBlockMobSpawner = putBlockMobSpawner;
        }

        public override void OnPutBlock(Vector3i worldPosition)
        {
            _putBlockMobSpawner.TryToSpawn(worldPosition);
        }
    }
}
