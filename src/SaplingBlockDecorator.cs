/*
 * Grows a sapling into a tree, or removes it, on random ticks. Light is the larger of sky light
 * shifted by the sun offset and block light. With sky view and light of at least 8, a 1-in-1000
 * roll picks a tree type from TreesBiomeTypes by the sapling metadata, and that decorator writes
 * the tree and returns the changed positions. Without sky view and with light below 8, the block
 * is overwritten with id 0. Any other case changes nothing and returns null.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Service.Singleplayer.ChunkContent.Biome;
using Planet.Service.Singleplayer.ChunkContent.Generator;
using Planet.Tools.Map;
using UnityEngine;
using System.Collections.Generic;
using protocol;

public class SaplingBlockDecorator : Planet.Model.Singleplayer.Map.BlockDecorator, Planet.Model.Singleplayer.Map.IBlockDynamic
{
    /// <summary>
    /// Keyed by sapling metadata 0 to 6; only 4 maps to HighTree. A metadata outside these keys
    /// makes the indexer in UpdateTick throw KeyNotFoundException.
    /// </summary>
    public static Dictionary <int, DecoratorType> TreesBiomeTypes = new Dictionary<int, DecoratorType>()
    {
        {0, DecoratorType.StandardTree},
        {1, DecoratorType.StandardTree},
        {2, DecoratorType.StandardTree},
        {3, DecoratorType.StandardTree},
        {4, DecoratorType.HighTree},
        {5, DecoratorType.StandardTree},
        {6, DecoratorType.StandardTree},
    };

    private readonly IBlocksProcessService _blocksProcessService;
    private readonly IDecoratorFactory _decoratorFactory;
    private readonly IMap _map;
    private readonly ISunLightService _sunLightService;

    public SaplingBlockDecorator(IMap map, IBlocksProcessService blocksProcessService,
        IDecoratorFactory decoratorFactory, ISunLightService sunLightService )
    {
        _blocksProcessService = blocksProcessService;
        _decoratorFactory = decoratorFactory;
        _map = map;
        _sunLightService = sunLightService;
    }

    public IEnumerable<Vector3i> UpdateTick(Vector3i pos, bool isSurvival)
    {
        BlockData data = _map.GetBlockData(pos);
        float lightLevel = Mathf.Max(0.0f, (float) data.SkyLight + _sunLightService.CurrentLightLevelOffset);
        lightLevel = Mathf.Max(lightLevel, data.BlockLight);
        if (_map.CanBlockSeeTheSky(pos) && lightLevel >= 8.0)
        {
            if (Random.Next(0, 1000) == 0)
            {
                // The factory must return a GrowingDecorator for these types, because the result
                // of the as cast is used without a null check.
                var biomeDecorator = _decoratorFactory.CreateDecorator(TreesBiomeTypes[data.Metadata]) as GrowingDecorator;
                return biomeDecorator.Decorate(_blocksProcessService, _map, pos, data.Metadata);
            }
        }
        else if (!_map.CanBlockSeeTheSky(pos) && lightLevel < 8.0)
        {
            // Writes id 0 with metadata 0 and reports the position as changed.
            _blocksProcessService.PutBlockData(0, 0, pos, false, true);
            return new[] {pos};
        }
        
        return null;
    }
}
