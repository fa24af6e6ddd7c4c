/*
 * Acts as a crop block whose placement also asks the injected mob spawner to try a spawn at the
 * placed position. The other dependencies go to the crops base class. OnPutBlock replaces the base
 * behaviour without calling it.
 */
using Planet.Model.Map;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.SinglePlayer;
using Planet.Tools.Map;

namespace Planet.Model.Singleplayer.Map
{
    class PumpkinBlockDecorator:CropsBlockDecorator
    {
        private readonly IPutBlockMobSpawner _putBlockMobSpawner;

        public PumpkinBlockDecorator(IMap map, IBlocksProcessService blocksProcessService, 
            ISunLightService sunLightService, IBlockDecoratorSet blockSet, 
            IPutBlockMobSpawner putBlockMobSpawner)
            : base(map, sunLightService, blocksProcessService, blockSet)
        {
            _putBlockMobSpawner = putBlockMobSpawner;
        }

        public override void OnPutBlock(Vector3i worldPosition)
        {
            _putBlockMobSpawner.TryToSpawn(worldPosition);
        }
    }
}
