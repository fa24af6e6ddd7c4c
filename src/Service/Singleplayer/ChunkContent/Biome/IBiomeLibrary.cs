/*
 * Exposes biomes in a Dictionary keyed by int, and a HashSet of int keys named BiomesToSpawn.
 */
using System.Collections.Generic;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
    public interface IBiomeLibrary
    {
        Dictionary<int, IBiomeGenBase> BiomesList { get; }

        HashSet<int> BiomesToSpawn { get; }
    }
}
