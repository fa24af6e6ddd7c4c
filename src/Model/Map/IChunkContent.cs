/*
 * Chunk data as loaded: blocks, height, precipitation and biome maps, rent and pvp settings,
 * temperature, and open block entities. IChunk.Initialize takes one of these as its content. The
 * content can be reset or disposed, and the Disposing event lets holders react.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Map.Block;
using protocol;
using UnityEngine;

namespace Planet.Model.Map
{
    public interface IChunkContent
    {
        BlockData[] Blocks { get; set; }
        short[][] HeightMap { get; set; }
        byte[][] Biomes { get; set; }
        short[][] PrecipitationHeightMap { get; set; }
        long TTL { get; set; }
        bool IsRentable { get; set; }
        long RenterId { get; set; }
        bool PermitsPvp { get; set; }
        float Temperature { get; set; }
        bool CanPrecipitate { get; set; }
        long RentTimeLeft { get; set; }
        long DailyRentPrice { get; set; }
        byte AttackMobsAllowed { get; set; }
        bool LightCalculated { get; set; }
        List<pBlockEntity> OpenBlockEntities { get; set; }

        void Dispose();
        event Action<IChunkContent> Disposing;

        void Reset();
    }
}
