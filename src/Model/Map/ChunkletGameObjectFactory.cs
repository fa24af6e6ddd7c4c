/*
 * Hands out chunklet game objects from a pool and takes them back. The pool cap is the cube of the
 * look diameter, (2r+1)^3, so a look radius of 2 allows 125 objects. Each object handed out is
 * initialised with its chunklet and a name made from its coordinates, and it returns to the pool
 * when it raises its Dispose event.
 */
using System.Collections.Generic;
using Ninject;
using Planet.Model.Options;
using Planet.Service.Map;
using Planet.Service.Tools;
using Planet.Tools.Pool;
using Planet.View.Map;
using Uniject.Interface;

namespace Planet.Model.Map
{
    public class ChunkletGameObjectFactory : IChunkletGameObjectFactory, IReleasable
    {
        private readonly FastGameObjectPool<IChunkletGameObject> _chunkletPool;
        private readonly ICoordinatesOffsetService _coordinatesOffsetService;

        public ChunkletGameObjectFactory(IKernel kernel, IOptions options, IToolsService toolsService)
        {
            int sizePerSide = options.ChunkletLookRadius*2 + 1;
            int maxChunkletsCount = sizePerSide*sizePerSide*sizePerSide;
            _chunkletPool = new FastGameObjectPool<IChunkletGameObject>(kernel, 0, (uint)maxChunkletsCount);
            _coordinatesOffsetService = toolsService.CoordinatesOffsetService;
        }

        /// <summary>
        /// Create IChunkletGameObject with obtain GO from pool.
        /// </summary>
        public IChunkletGameObject CreateChunkletGameObject(IChunklet chunklet)
        {
            var shouldBeActive = false;
            var item = _chunkletPool.Get(out shouldBeActive);
            // The name shows the chunklet position with the coordinate offset removed, for example
            // "(3, 0, -2)".
            var position = _coordinatesOffsetService.RemoveOffset(chunklet.Position);
            string name = string.Format("({0}, {1}, {2})", position.X, position.Y, position.Z);
            item.Init(chunklet, name);
            // Subscribed on each hand-out and removed again in ChunkletGameObjectOnDispose, so a
            // reused pooled object returns to the pool once per use.
            item.Dispose += ChunkletGameObjectOnDispose;
            return item;
        }

        public void Resize(int diameter)
        {
            // Sized as diameter cubed, the (2r+1) cubed of the constructor.
            _chunkletPool.Resize((uint)(diameter * diameter * diameter));
        }

        private void ChunkletGameObjectOnDispose(IChunkletGameObject chunkletGameObject)
        {
            chunkletGameObject.Dispose -= ChunkletGameObjectOnDispose;
            _chunkletPool.Put(chunkletGameObject);
        }

        /// <summary>
        /// Exposes the pool so the caller can release it along with this factory.
        /// </summary>
        public IList<IReleasable> Release()
        {
            return new List<IReleasable>{_chunkletPool};
        }
    }
}
