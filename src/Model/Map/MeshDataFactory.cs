/*
 * Hands out reusable mesh data objects from six pools, one pool per vertex-capacity bucket, and
 * takes them back when they are disposed. Create maps a requested vertex count to a bucket and
 * takes an object from that bucket's pool. It initializes the object with the bucket's capacity
 * and index and hooks its Disposing event, and OnDisposing later uses the stored index to put it
 * back into the same pool. Create, Resize and OnDisposing all lock the pool array, so objects can
 * be taken, returned and resized from different threads.
 */
using Ninject;
using Planet.Model.Options;
using Planet.Tools.Pool;
using UnityEngine;

namespace Planet.Model.Map
{
    public class MeshDataFactory : IMeshDataFactory
    {
        /// <summary>
        /// Indexed by bucket number 0 to 5, matching the values GetPoolIndex returns and
        /// GetSizeByIndex accepts.
        /// </summary>
        private readonly InterfacePool<IMeshData>[] _cacheArray = new InterfacePool<IMeshData>[6];

        public MeshDataFactory(IKernel kernel, IOptions options)
        {
            // Side of the square look area: a radius of 3 gives 7, and each pool then receives 7*7
            // = 49.
            uint sideSize = (uint) (options.ChunkletLookRadius*2 + 1);
            uint meshMaxSize = sideSize*sideSize;
            int i;
            for (i = 0; i < _cacheArray.Length; i++)
            {
                _cacheArray[i] = new InterfacePool<IMeshData>(kernel, 0, meshMaxSize);
            }
        }

        public IMeshData Create(int vertexCount = 0)
        {
            lock (_cacheArray)
            {
                int poolIndex = GetPoolIndex(vertexCount);
                IMeshData meshData = _cacheArray[poolIndex].Get();
                // The object gets the bucket capacity, not vertexCount: a request for 1200
                // vertices lands at index 1 with capacity 2000. The index is stored on the object
                // so that OnDisposing can find its pool again.
                meshData.Initialize(GetSizeByIndex(poolIndex), poolIndex);
                meshData.Disposing += OnDisposing;
                return meshData;
            }
        }

        private int GetSizeByIndex(int poolIndex)
        {
            switch (poolIndex)
            {
                case 0:
                    return 500;
                case 1:
                    return 2000;
                case 2:
                    return 4000;
                case 3:
                    return 8000;
                case 4:
                    return 16000;
                default:
                    return 65534;
            }
        }

        private int GetPoolIndex(int vertexCount)
        {
            // Each threshold is the capacity of the previous bucket, so a count of 499 maps to 0
            // (capacity 500) while 500 maps to 1 (capacity 2000). Every count of 16000 or more
            // maps to 5.
            if (vertexCount >= 16000)
            {
                return 5;
            }
            if (vertexCount >= 8000)
            {
                return 4;
            }
            if (vertexCount >= 4000)
            {
                return 3;
            }
            if (vertexCount >= 2000)
            {
                return 2;
            }
            if (vertexCount >= 500)
            {
                return 1;
            }
            return 0;
        }

        public void Resize(uint maxChunkCount)
        {
            lock (_cacheArray)
            {
                int i;
                for (i = 0; i < _cacheArray.Length; i++)
                {
                    _cacheArray[i].Resize(maxChunkCount);
                }
            }
        }

        private void OnDisposing(IMeshData meshData)
        {
            // Unsubscribing before the put keeps a reused object from carrying this handler twice
            // once Create subscribes it again.
            meshData.Disposing -= OnDisposing;
            lock (_cacheArray)
            {
                _cacheArray[meshData.PoolIndex].Put(meshData);
            }
        }
    }
}
