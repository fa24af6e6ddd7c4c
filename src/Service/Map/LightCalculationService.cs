/*
 * Computes sky and block light levels for map blocks, and turns a (sky, block) light pair into a
 * colour using lookup tables read from two textures. The constructor loads day and night textures
 * into colour matrices, and UpdateLightMatrix chooses which one GetLight reads. Initialize must
 * supply the map before any chunk or update method runs, because all of them read and write light
 * through _map. ComputeRawLightForChunk seeds sky light per column. ComputeLightForChunk then
 * clears occluded light, cascades sky light down from the heightmap through SmoothInternal, and
 * runs UpdateLight for glowing blocks. UpdateLight darkens stale light breadth-first with one
 * queue, re-spreads light with a second queue, and records touched chunklets in a set the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools.Light;
using Planet.Tools.Map;
using UnityEngine;
// ReSharper disable InconsistentlySynchronizedField
// ReSharper disable InconsistentNaming

namespace Planet.Service.Map
{

    public class LightCalculationService : ILightCalculationService
    {

        /// <summary>
        /// Maximum light Value
        /// </summary>
        public const byte MaxLight = 15;

        /// <summary>
        /// Minimum light Value
        /// </summary>
        public const byte MinLight = 0;

        /// <summary>
        /// Minimum step between two ligth value
        /// </summary>
        public const byte StepLight = 1;

        /// <summary>
        /// Higher smooth light value.
        /// </summary>
        public const byte MaxSmoothLight = 14;

        /// <summary>
        /// Light value produce by the sky.
        /// </summary>
        private const byte RawSkyLight = 7;

        /// <summary>
        /// Assigned only by Initialize and null before it, so every light computation depends on
        /// Initialize having been called first.
        /// </summary>
        private IMap _map;

        /// <summary>
        /// When true, MarkLightDirty also records the chunklets of diagonal neighbours, not just
        /// the six face neighbours.
        /// </summary>
        private bool _fancyGraphics;

        /// <summary>
        /// Both tables are indexed [blockLight, skyLight] by GetLight; the first dimension comes
        /// from texture width, so block light selects a texture column and sky light a row.
        /// </summary>
        private Color32[,] _dayLightMatrix;
        private Color32[,] _nightLightMatrix;
        /// <summary>
        /// Holds a reference to one of the two tables above, never its own copy, so switching day
        /// and night costs only one assignment.
        /// </summary>
        private Color32[,] _currentLightMatrix;

        public Texture2D DayLightMap { get; private set; }

        public Texture2D NightLightMap { get; private set; }

        private const string lightMapsPath = "Images/Light maps/";

        /// <summary>
        /// Loads both light-map textures and converts them to matrices up front, so GetLight never
        /// touches the textures; the day table is active until UpdateLightMatrix says otherwise.
        /// </summary>
        public LightCalculationService()
        {
            DayLightMap = Resources.Load<Texture2D>(lightMapsPath + "Light_normal");
            NightLightMap = Resources.Load<Texture2D>(lightMapsPath + "Light_night");
            FillColorMatrix(out _dayLightMatrix, DayLightMap);
            FillColorMatrix(out _nightLightMatrix, NightLightMap);
            _currentLightMatrix = _dayLightMatrix;
        }

        public void Initialize(IMap map)
        {
            _map = map;
        }

        /// <summary>
        /// Clamps each level into the table's bounds, so out-of-range input reads an edge entry.
        /// With a 16x16 table, blockLight 20 reads index 15 and skyLight -3 reads index 0.
        /// </summary>
        public Color32 GetLight(int skyLight, int blockLight)
        {
            blockLight = MathU.Clamp(blockLight, 0, _currentLightMatrix.GetLength(0) - 1);
            skyLight = MathU.Clamp(skyLight, 0, _currentLightMatrix.GetLength(1) - 1);
            return _currentLightMatrix[blockLight, skyLight];
        }

        /// <summary>
        /// Affects only later GetLight calls; stored block light values are not changed.
        /// </summary>
        public void UpdateLightMatrix(bool night)
        {
            _currentLightMatrix = night ? _nightLightMatrix : _dayLightMatrix;
        }

        public void SetFancyGraphics(bool fancyGraphics)
        {
            _fancyGraphics = fancyGraphics;
        }

        /// <summary>
        /// Seeds sky light per column: blocks below the column's heightmap value get RawSkyLight
        /// (7), and blocks at or above it get MaxLight (15). With height 64, y 63 gets 7 and y 64
        /// gets 15. ComputeLightForChunk relies on this seed when it clears occluded light.
        /// </summary>
        public void ComputeRawLightForChunk(IChunk chunk)
        {
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    short height = chunk.HeightMap[x][z];
                    for (int y = 0; y < Chunk.SIZE_Y; y++)
                    {
                        BlockData bd = chunk.GetBlockData(x, y, z);
                        bd.SkyLight = y < height ? RawSkyLight : MaxLight;
                        chunk.SetBlockLite(bd, x, y, z);
                    }
                }
            }
        }

        /// <summary>
        /// A null dirty marks a first-time computation: no chunklets are collected during the sky
        /// cascade and none are dirtied at the end. lightDirtyChunklets is used only by the
        /// emissive pass through UpdateLight.
        /// </summary>
        public void ComputeLightForChunk(IChunk chunk, DirtyStatus? dirty, HashSet<Vector3i> lightDirtyChunklets)
        {
            HashSet<Vector3i> chunkletsToDirty = null;
            if (dirty.HasValue)
            {   // We're recomputing light for an existing chunk
                chunkletsToDirty = new HashSet<Vector3i>();
            }
            // World-space origin of the chunk's 16x16 footprint, which SmoothInternal and the map
            // lookups need because they take world coordinates.
            int x0 = chunk.Position.X * 16;
            int z0 = chunk.Position.Z * 16;

            // First, mark all blocks under heightmap as occluded
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    short height = chunk.HeightMap[x][z];
                    for (int y = 0; y < height; y++)
                    {
                        BlockData bd = chunk.GetBlockData(x, y, z);
                        // Below the heightmap, values under RawSkyLight are zeroed and values of 7
                        // or more are kept, so the raw seed survives into the cascade below.
                        if (bd.SkyLight < RawSkyLight)
                        {
                            bd.SkyLight = 0;
                        }
                        chunk.SetBlockLite(bd, x, y, z);
                    }
                }
            }

            // Then find the highest block across the chunk
            short minHeight = 0;
            // The loop keeps the largest heightmap value of the 256 columns, and the cascade uses
            // it as the upper end for every column.
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    short height = chunk.HeightMap[x][z];
                    if (height > minHeight)
                    {
                        minHeight = height;
                    }
                }
            }

            // Finally, spawn from the top with a Smooth cascade
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    // Each column cascades from its own height up to the chunk's tallest column,
                    // so light also enters the sides of taller neighbours. A column of height 10
                    // in a chunk whose tallest column is 14 calls SmoothInternal at y 10 through
                    // 14.
                    for (int y = chunk.HeightMap[x][z]; y <= minHeight; y++)
                    {
                        // The cascade starts at MaxSmoothLight (14), one below MaxLight, so the
                        // first neighbours receive 14 and each further step receives one less.
                        SmoothInternal(new Vector3i(x0 + x, y, z0 + z), MaxSmoothLight, chunkletsToDirty);
                    }
                }
            }

            // Now find emissive blocks (lava, lights, etc...)
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    for (int y = 0; y <= Chunk.SIZE_Y; y++)
                    {
                        // Any block with positive glow is pushed through the full UpdateLight pass
                        // on the block-light channel, which spreads its light into neighbouring
                        // blocks, including those in other chunks.
                        int lightValue = _map.GetBlockGlowValue(x0 + x, y, z0 + z);
                        if (lightValue > 0)
                        {
                            UpdateLight(LightType.Block, x0 + x, y, z0 + z, lightDirtyChunklets);
                        }
                    }
                }
            }

            // Dirty all touched chunklets in one go
            if (chunkletsToDirty != null)
            {
                // LightDirty only flags lighting for refresh; any other status runs a full
                // SetDirty on every collected chunklet.
                if (dirty.Value == DirtyStatus.LightDirty)
                {
                    foreach (Vector3i chunkletPos in chunkletsToDirty)
                    {
                        IChunklet chunklet = _map.GetChunkletData(chunkletPos);
                        chunklet.SetLightDirty();
                    }
                }
                else
                {   // Dirty status is Full dirty.
                    foreach (Vector3i chunkletPos in chunkletsToDirty)
                    {
                        IChunklet chunklet = _map.GetChunkletData(chunkletPos);
                        chunklet.SetDirty();
                    }
                }
                
            }

            // Set only after all four passes have finished.
            chunk.LightCalculated = true;
        }

        /// <summary>
        /// Recomputes one position on one light channel. PreFillQueue decides whether light must be
        /// removed or added and fills postQueue with the seed positions, and ProcessQueue then
        /// propagates from those seeds. Both queues are built over the same int array.
        /// </summary>
        public void UpdateLight(LightType lightType, int x, int y, int z, HashSet<Vector3i> lightDirtyChunklets)
        {
            Vector3i pos = new Vector3i(x, y, z);
            int[] intBufferStack = new int[4991];
            LightCalculationQueue preQueue = new LightCalculationQueue(intBufferStack);
            LightCalculationQueue postQueue = new LightCalculationQueue(intBufferStack);

            // Check if light need to be removed
            PreFillQueue(lightType, pos, preQueue, postQueue, lightDirtyChunklets);
            // Update light
            ProcessQueue(lightType, pos, postQueue, lightDirtyChunklets);
        }
        
        /// <summary>
        /// Compares the recomputed value with the stored one. If they are equal, both queues are
        /// only initialised. If the new value is lower, the removal flood runs and fills postQueue
        /// with relight points. If it is higher, the position itself is queued for spreading.
        /// Example: saved 10, computed 6 takes the removal path.
        /// </summary>
        private void PreFillQueue(LightType lightType, Vector3i pos, LightCalculationQueue preQueue, LightCalculationQueue postQueue, HashSet<Vector3i> lightDirtyChunklets)
        {

            preQueue.Init(pos.X, pos.Y, pos.Z);
            postQueue.Init(pos.X, pos.Y, pos.Z);

            int savedLight = _map.GetSavedLight(lightType, pos.X, pos.Y, pos.Z);
            int opacityValue = _map.GetBlockLightOpacity(pos.X, pos.Y, pos.Z);

            // The raw opacity is passed on here; ComputeLightValue raises it to at least 1 unless
            // the early sky return applies.
            int lightValue = ComputeLightValue(lightType, pos.X, pos.Y, pos.Z, opacityValue);

            if (lightValue != savedLight)
            {
                preQueue.Add(pos.X, pos.Y, pos.Z, savedLight);

                if (lightValue < savedLight)
                {
                    AddPossibleInheritors(lightType, preQueue, postQueue, lightDirtyChunklets);
                }
                else
                {
                    // ProcessQueue recomputes light at each dequeued position, so the 0 given here
                    // is only a placeholder value in the queue entry.
                    postQueue.Add(pos.X, pos.Y, pos.Z, 0);
                }

            }
        }
        
        /// <summary>
        /// Breadth-first spreading. Each dequeued position is recomputed from its neighbours, and a
        /// changed value is stored and dirtied. When the value rose, neighbours whose stored light
        /// is below value minus max(1, opacity) are queued. Example: value 12, neighbour opacity 0
        /// gives expected 11, so a neighbour storing 9 is queued.
        /// </summary>
        private void ProcessQueue(LightType lightType, Vector3i pos, LightCalculationQueue postQueue, HashSet<Vector3i> lightDirtyChunklets)
        {
            while (postQueue.Next())
            {
                int nextX = postQueue.GetX();
                int nextY = postQueue.GetY();
                int nextZ = postQueue.GetZ();
                Vector3i nextPos = new Vector3i(nextX, nextY, nextZ);
                int savedLight = _map.GetSavedLight(lightType, nextX, nextY, nextZ);
                int computedOpacity = Math.Max(1 , _map.GetBlockLightOpacity(nextX, nextY, nextZ));
                int lightValue = ComputeLightValue(lightType, nextX, nextY, nextZ, computedOpacity);

                if (lightValue != savedLight)
                {
                    // A recomputed MaxLight is written only at the origin; anywhere else the entry
                    // is skipped, leaving its stored value and its neighbours untouched.
                    if (lightValue == MaxLight &&
                        !nextPos.Equals(pos))
                    {
                        continue;
                    }

                    _map.SetLightValue(lightType, nextX, nextY, nextZ, lightValue);
                    MarkLightDirty(nextPos, lightDirtyChunklets);

                    // The Manhattan distance check stops spreading more than MaxLight steps from
                    // the origin, which bounds the queue's reach.
                    if (lightValue > savedLight && Vector3i.ManhattanDistance(nextPos, pos) <= MaxLight)
                    {
                        for (int i = 0; i < Vector3i.Directions.Length; i++)
                        {
                            Vector3i newPos = nextPos + Vector3i.Directions[i];
                            int newSavedLight = _map.GetSavedLight(lightType, newPos.X, newPos.Y, newPos.Z);
                            int newOpacity = Math.Max(1, _map.GetBlockLightOpacity(newPos.X, newPos.Y, newPos.Z));
                            int newLightValue = lightValue - newOpacity;

                            if (newSavedLight < newLightValue)
                            {
                                postQueue.Add(newPos.X, newPos.Y, newPos.Z, newLightValue);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Breadth-first darkening. Each dequeued block is zeroed and dirtied. A lit neighbour
        /// storing exactly prevLight minus its opacity is assumed to be lit through this block and
        /// is queued for removal. Any other lit neighbour has another source and offers its light
        /// minus this block's raw opacity as a relight value. Example: prevLight 8, neighbour
        /// opacity 0; stored 7 is removed, while stored 9 offers 9 - prevOpacity.
        /// </summary>
        private void AddPossibleInheritors(LightType lightType, LightCalculationQueue preQueue, LightCalculationQueue postQueue, HashSet<Vector3i> lightDirtyChunklets)
        {
            while (preQueue.Next())
            {
                int prevX = preQueue.GetX();
                int prevY = preQueue.GetY();
                int prevZ = preQueue.GetZ();
                Vector3i prevPos = new Vector3i(prevX, prevY, prevZ);
                int prevLight = preQueue.GetLight();

                _map.SetLightValue(lightType, prevX, prevY, prevZ, 0);
                MarkLightDirty(prevPos, lightDirtyChunklets);
                int prevOpacity = _map.GetBlockLightOpacity(prevX, prevY, prevZ);
                // For block light the block's own glow is the starting relight value, so an
                // emitter being darkened is re-seeded at its glow.
                int prevGlowValue = lightType == LightType.Sky ? 0 : _map.GetBlockGlowValue(prevX, prevY, prevZ);
                foreach (Vector3i direction in Vector3i.Directions)
                {
                    Vector3i newPos = prevPos + direction;
                    // Skips positions already queued, which keeps each block from being darkened
                    // or inspected as a removal candidate more than once.
                    if (preQueue.Contains(newPos.X, newPos.Y, newPos.Z))
                    {
                        continue;
                    }

                    int newSavedLight = _map.GetSavedLight(lightType, newPos.X, newPos.Y, newPos.Z);
                    if (newSavedLight <= 0)
                    {   // no inheritors
                        continue;
                    }

                    int newOpacity = Math.Max(1, _map.GetBlockLightOpacity(newPos.X, newPos.Y, newPos.Z));
                    int newEpectedLight = prevLight - newOpacity;

                    if (newSavedLight == newEpectedLight)
                    {
                        preQueue.Add(newPos.X, newPos.Y, newPos.Z, newEpectedLight);
                    }
                    else
                    {
                        prevGlowValue = Math.Max(newSavedLight - prevOpacity, prevGlowValue);
                    }
                }

                // Only positions with a positive relight value go into postQueue, where
                // ProcessQueue recomputes and spreads from them.
                if (prevGlowValue > 0)
                {
                    postQueue.Add(prevX, prevY, prevZ, prevGlowValue);
                }
            }
        }

        /// <summary>
        /// Sky light is MaxLight wherever the column sees the sky. Otherwise the result starts at 0
        /// for sky or at the block's glow for block light, and is raised to the best neighbour
        /// value minus max(1, opacity). Example: neighbours 10 and 6 with opacity 2 give 8. The
        /// result never falls below its starting value.
        /// </summary>
        private int ComputeLightValue(LightType lightType, int x, int y, int z, int opacity)
        {
            Vector3i pos = new Vector3i(x, y, z);
            if (lightType == LightType.Sky && CanBlockSeeTheSky(pos))
            {   // Early return
                return MaxLight;
            }

            opacity = Math.Max(1, opacity);

            int computedLightValue = lightType == LightType.Sky ? 0 : _map.GetBlockGlowValue(x, y, z);

            foreach (Vector3i direction in Vector3i.Directions)
            {
                Vector3i newPos = pos + direction;
                int savedLight = _map.GetSavedLight(lightType, newPos.X, newPos.Y, newPos.Z) - opacity;

                if (savedLight > computedLightValue)
                {
                    computedLightValue = savedLight;
                }
            }

            return computedLightValue;
        }

        /// <summary>
        /// A block sees the sky when it is at or above its column's heightmap value. Positions in
        /// invalid chunk columns report SIZE_Y, so there only y ≥ SIZE_Y counts.
        /// </summary>
        public bool CanBlockSeeTheSky(Vector3i pos)
        {
            return GetHeightFromHeightMap(pos) <= pos.Y;
        }

        private short GetHeightFromHeightMap(Vector3i worldPos)
        {
            Vector2i chunkPos = Chunk.ToChunkPosition(worldPos);
            if (!_map.IsCorrectChunkPosition(chunkPos))
            {
                return (short) Chunk.SIZE_Y;
            }

            Vector3i localPos = Chunk.ToLocalPosition(worldPos);
            IChunk chunk = _map.GetChunk(chunkPos);
            return chunk.HeightMap[localPos.X][localPos.Z];
        }

        /// <summary>
        /// A null set turns tracking off. Otherwise the chunklet of each neighbouring position is
        /// added, so a change on a chunklet edge also dirties the chunklet across that edge.
        /// </summary>
        private void MarkLightDirty(Vector3i blockPos, HashSet<Vector3i> lightDirtyChunklets)
        {
            if (lightDirtyChunklets == null)
            {
                return;
            }

            for (int i = 0; i < Vector3i.Directions.Length; i++)
            {
                Vector3i adjacentBlockInDirectionPos = Chunklet.ToChunkletPosition(blockPos + Vector3i.Directions[i]);
                lightDirtyChunklets.Add(adjacentBlockInDirectionPos);
            }

            if (!_fancyGraphics)
            {
                return;
            }

            for (int i = 0; i < Vector3i.DiagonalDirections.Length; i++)
            {
                Vector3i adjacentBlockInDirectionPos = Chunklet.ToChunkletPosition(blockPos + Vector3i.DiagonalDirections[i]);
                lightDirtyChunklets.Add(adjacentBlockInDirectionPos);
            }
        }

        private void FillColorMatrix(out Color32[,] colorMatrix, Texture2D texture)
        {
            // The matrix is indexed [x, y] of the texture, and rows are read with y flipped. Row 0
            // reads the pixel at texture.height - 1.
            colorMatrix = new Color32[texture.width, texture.height];
            for (int i = 0; i < texture.width; ++i)
            {
                for (int j = 0; j < texture.height; ++j)
                {
                    colorMatrix[i, j] = texture.GetPixel(i, texture.height - 1 - j);
                }
            }
        }
        #region Computing functions

        #region SkyLight

        /// <summary>
        /// Compute the sky light of a partialy transparent block.
        /// Find a non stub neighbor with the highest sky light value.
        /// </summary>
        /// <param name="pos">World pos of the block we need to compute the sky light.</param>
        /// <param name="blockData">The block we need to compute the sky light.</param>
        private void ComputePartialSkyLight(Vector3i pos, BlockData blockData)
        {
            // Starts at 0, so a block with no transparent, non-stub neighbour ends with no sky
            // light.
            byte light = 0;
            // Foreach neighborhood
            for (int i = 0; i < Vector3i.Directions.Length - 1; ++i)
            {
                BlockData neighbor = _map.GetBlockData(pos + Vector3i.Directions[i]);

                if (neighbor.IsStub || !neighbor.IsTransparent)
                {
                    continue;
                }

                light = (byte)MathU.Max(light, neighbor.SkyLight);
            }

            blockData.SkyLight = light;
            // SetBlockLite is called on the owning chunk, so the world position is split into
            // chunk position and local position first.
            Vector3i localPos = Chunk.ToLocalPosition(pos);
            _map.GetChunk(Chunk.ToChunkPosition(pos)).SetBlockLite(blockData, localPos.X, localPos.Y, localPos.Z);
        }

        #endregion

        /// <summary>
        /// Depth-first recursive flood of sky light. It stops at light 0 or at y outside [0,
        /// MaxBlockY). Partly transparent neighbours are recalculated from their own neighbours and
        /// not recursed into. Transparent neighbours that SetMaxLight raises recurse with one less
        /// light, so the depth is at most the starting light: 14 levels from MaxSmoothLight.
        /// </summary>
        private void SmoothInternal(Vector3i pos, byte light, HashSet<Vector3i> chunkletsToDirty)
        {
            if (light <= 0)
            {
                return;
            }

            if (pos.Y < 0 || pos.Y >= Planet.Model.Map.Map.MaxBlockY)
            {
                return;
            }
            // we look at every 6 direction
            for (int i = 0; i < Vector3i.Directions.Length; ++i)
            {
                Vector3i nextPos = pos + Vector3i.Directions[i];
                BlockData blockData = _map.GetBlockData(nextPos.X, nextPos.Y, nextPos.Z);

                if (blockData.IsStub)
                {
                    continue;
                }

                //Update what we need to
                if (blockData.IsPartlyTransparent)
                {
                    ComputePartialSkyLight(nextPos, blockData);
                }
                else if (blockData.IsTransparent && SetMaxLight(light, blockData, nextPos))
                {
                    SmoothInternal(nextPos, (byte)(light - 1), chunkletsToDirty);
                }

                // Every non-empty neighbour visited is recorded, including opaque ones that
                // received no light, so that their faces are refreshed too.
                if (!blockData.IsEmpty && chunkletsToDirty != null)
                {
                    chunkletsToDirty.Add(Chunklet.ToChunkletPosition(nextPos.X, nextPos.Y, nextPos.Z));
                }
            }
        }

        /// <summary>
        /// Set max light on blockdata only if the value is lower
        /// </summary>
        /// <param name="light"></param>
        /// <param name="blockData"></param>
        /// <param name="worldPos"></param>
        /// <returns>true if light was updated</returns>
        private bool SetMaxLight(byte light, BlockData blockData, Vector3i worldPos)
        {
            // Sky-visible blocks are left alone; they already hold MaxLight from the raw pass, and
            // recursion stops at them.
            if (CanBlockSeeTheSky(worldPos))
            {
                return false;
            }

            // Light only ever rises here. Stored 9 with incoming 12 becomes 12 and returns true;
            // stored 13 returns false, which ends that branch of the recursion.
            if (blockData.SkyLight >= light)
            {
                return false;
            }

            blockData.SkyLight = light;
            _map.SetBlockLite(blockData, worldPos);

            return true;
        }

        #endregion
    }
}
