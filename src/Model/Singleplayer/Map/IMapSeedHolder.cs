/*
 * Holds the map seed, changed through SetSeed, with a SeedChanged event carrying an int.
 */
using System;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Map
{
    public interface IMapSeedHolder : IReleasable
    {
        Int32 Seed { get;}
        void SetSeed(Int32 seed);
        event Action<int> SeedChanged;
    }
}
