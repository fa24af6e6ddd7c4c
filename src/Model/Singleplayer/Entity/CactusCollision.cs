/*
 * Tracks whether a living entity's bounding box overlaps any cactus block and, while it does,
 * damages the owner by 1 every 11 updates. Initialize must supply the owner before UpdateTick
 * runs, and Release drops the owner again.
 */
using System.Collections.Generic;
using LibNbt.Tags;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Singleplayer.Components;
using Planet.Tools.Map;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Model.Singleplayer.Entity
{
    public class CactusCollision : ICactusCollision
    {
        private ILivingEntity _owner;
        private int _ticks;
        public Vector3 CactusPosition { get; protected set; }
        public bool IsTouchCactus { get; protected set; }

        public void Initialize(ILivingEntity owner)
        {
            _owner = owner;
        }

        public void UpdateTick()
        {

            // Edges shrink inward by 0.001 so that merely touching a face does not count, except
            // MinY, which reaches down: MinY 64.0 floors to 63, so the block under the feet is
            // checked, while MaxX 3.0 floors to 2.
            int xMin = Mathf.FloorToInt(_owner.BoundingBox.MinX + 0.001f);
            int yMin = Mathf.FloorToInt(_owner.BoundingBox.MinY - 0.001f);
            int zMin = Mathf.FloorToInt(_owner.BoundingBox.MinZ + 0.001f);
            int xMax = Mathf.FloorToInt(_owner.BoundingBox.MaxX - 0.001f);
            int yMax = Mathf.FloorToInt(_owner.BoundingBox.MaxY - 0.001f);
            int zMax = Mathf.FloorToInt(_owner.BoundingBox.MaxZ - 0.001f);
            bool isTouch = false;

            for (int x = xMin; x <= xMax; x++)
            {
                for (int z = zMin; z <= zMax; z++)
                {
                    // The chunk is looked up once per column, and e then steps upward through
                    // local positions for each y.
                    IChunk chunk = _owner.Map.GetChunk(Chunk.ToChunkPosition(x, z));
                    Vector3i e = Chunk.ToLocalPosition(x, yMin, z);
                    for (int y = yMin; y <= yMax; y++)
                    {
                        BlockData blockData = chunk.GetBlockData(e);
                        e += Vector3i.Up;
                        if (blockData.Id == BlockFactory.CactusId)
                        {
                            CactusPosition = new Vector3(x, y, z);
                            isTouch = true;
                        }
                    }
                }
            }

            // Entering or leaving contact restarts the counter.
            if (IsTouchCactus != isTouch)
            {
                IsTouchCactus = isTouch;
                _ticks = 0;
            }

            if (IsTouchCactus)
            {
                // The post-increment compares the old value, so counts 0 through 10 pass and the
                // 11th touching update deals the damage, after which the count starts over.
                if (_ticks++ == 10)
                {
                    _ticks = 0;
                    _owner.DamageEntity(1, protocol.pDamageType.Default);
                }
            }
        }

        public IList<IReleasable> Release()
        {
            _owner = null;
            return null;
        }
    }
}
