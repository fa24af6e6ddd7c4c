/*
 * Holds the map seed and raises SeedChanged with the new value on every SetSeed, even when the
 * value is unchanged. Release drops all subscribers and returns null.
 */
using System;
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Map
{
    public class MapSeedHolder : IMapSeedHolder, IReleasable
    {
        public event Action<int> SeedChanged;

        public int Seed { get; private set; }

        public void SetSeed(int seed)
        {
            Seed = seed;
            OnSeedChanged();
        }

        private void OnSeedChanged()
        {
            if (SeedChanged != null)
            {
                SeedChanged(Seed);
            }
        }

        public IList<IReleasable> Release()
        {
            SeedChanged = null;
            return null;
        }
    }
}
