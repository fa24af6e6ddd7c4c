/*
 * Turns one chunklet, a 16 × 16 × 16 section of a chunk, into a single mesh and hands it to a
 * callback. Chunklets that are out of range, hidden or away from the player, or whose chunk is a
 * stub or disposed, get MeshData.Empty with false. Otherwise, while holding the chunk's lock for
 * that chunklet's layer, a first pass stores each visible block's face mask and totals the vertex
 * counts to size the mesh. A second pass asks each block to build itself, clearing bit 64 on
 * blocks that return false.
 */
using System;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class ChunkletBuilder : IChunkletBuilder
    {
        private readonly IMap _map;
        private readonly IMeshDataFactory _meshDataFactory;
        private readonly IAtlasResources _atlasResources;
        private readonly IBlockSet _blockSet;

        public ChunkletBuilder(IBlockSet blockSet, IMap map, IMeshDataFactory meshDataFactory,
            IAtlasResources atlasResources)
        {
            _blockSet = blockSet;
            _map = map;
            _meshDataFactory = meshDataFactory;
            _atlasResources = atlasResources;
        }

        public void Build(IChunklet chunklet, Action<IMeshData, IChunklet, bool> callback,
            bool onlyLight = false, bool isPriority = false)
        {
            // Checks that need no chunk data run before the chunk is fetched.
            if (!_map.IsCorrectChunkPosition((Vector2i) chunklet.Position) || !_map.IsVisibleChunklet(chunklet) ||
                !chunklet.NearPlayer)
            {
                callback?.Invoke(MeshData.Empty, chunklet, false);
                return;
            }

            IChunk chunk = _map.GetChunk((Vector2i) chunklet.Position);

            // The chunklet's origin in world space; its Y is the world height of the chunklet's
            // lowest layer.
            var chunkletWorldPosition = Chunklet.ToWorldPosition(chunklet.Position, Vector3i.Zero);
            int chunkletWorldBottomY = chunkletWorldPosition.Y;

            if (chunk.IsStub || chunk.IsDisposed || chunklet.IsDisposed)
            {
                callback?.Invoke(MeshData.Empty, chunklet, false);
                return;
            }

            // The lock covers both passes, the grayscale step, Prepare and the callback, so the
            // callback runs while the lock is held.
            lock (chunk.SyncObjects[chunklet.Position.Y])
            {
                // The counting pass must run before the build loop, because it stores the face
                // masks that the block builders test.
                IMeshData mesh = _meshDataFactory.Create(CalculateRoughVertexCount(chunk, 
                    chunkletWorldBottomY, chunkletWorldPosition));
                
                // Loop variable z is the vertical axis here: blocks are read at (x, bottom + z,
                // y), and local positions are (x, z, y).
                for (int y = 0; y < 16; y++)
                {
                    for (int z = 0; z < 16; z++)
                    {
                        for (int x = 0; x < 16; x++)
                        {
                            var blockData = chunk.GetBlockData(x, chunkletWorldBottomY + z, y);
                            if (!blockData.IsBlockVisible) 
                                continue;
                            
                            Block block = _blockSet[(int) blockData.Id];
                            
                            if (block == null) continue;

                            var localPos = new Vector3i(x, z, y);
                            
                            bool result;
                            // Cauldrons (id 118) take their tint from the chunklet's cauldron info
                            // at this position, or blue when none is stored.
                            if (blockData.Id == 118)
                            {
                                result = block.Build(localPos, chunkletWorldPosition + localPos, _map, mesh, onlyLight,
                                    blockData, block, chunklet.CauldronsInfos.ContainsKey(localPos) 
                                        ? BlockColors.PackColor(chunklet.CauldronsInfos[localPos].Color) 
                                        : BlockColors.PackColor((Color32)Color.blue));
                            }
                            else
                            {
                                result = block.Build(localPos, chunkletWorldPosition + localPos, _map, mesh, onlyLight,
                                    blockData, block);
                            }
                            

                            // A false result, such as from a zero face mask, clears bit 64 in the
                            // block's data and writes it back with SetBlockLite.
                            if (!result)
                            {
                                blockData.Data = (byte) (blockData.Data & ~64);
                                chunk.SetBlockLite(blockData, x, chunkletWorldBottomY + z, y);
                                continue;
                            }
                        }
                    }
                }

                // Grayscale materials are set before Prepare.
                if (chunk.IsGrayscale)
                {
                    mesh.SetGrayscaledMaterials(_atlasResources);
                }
                
                mesh.Prepare();
                
                callback?.Invoke(mesh, chunklet, isPriority);
            }
        }

        /// <summary>
        /// Sums the vertex count reported by GetVisibleFaces for each visible block with a known
        /// id. As a side effect, each block's new face mask is written to the map at its world
        /// position.
        /// </summary>
        private int CalculateRoughVertexCount(IChunk chunk, int chunkletWorldBottomY, Vector3i chunkletWorldPosition)
        {
            var resultCount = 0;
            for (int y = 0; y < 16; y++)
            {
                for (int z = 0; z < 16; z++)
                {
                    for (int x = 0; x < 16; x++)
                    {
                        var blockData = chunk.GetBlockData(x, chunkletWorldBottomY + z, y);
                        
                        if (!blockData.IsBlockVisible) continue;
                                                        
                        Block block = _blockSet[(int) blockData.Id];
                                                        
                        if (block == null) continue;

                        var localPos = new Vector3i(x, z, y);
                        var worldPos = chunkletWorldPosition + localPos;

                        var mask = block.GetVisibleFaces(blockData, worldPos, _map, out var vertexCount);

                        blockData.FacesMask = mask;
                        
                        _map.SetBlockLite(blockData, worldPos);

                        resultCount += vertexCount;
                    }
                }
            }

            return resultCount;
        }
    }

}
