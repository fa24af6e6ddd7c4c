using System.Collections.Generic;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Food
{
    /// <summary>
    /// Lookup of food values by item id and metadata; entries are registered through the protected
    /// AddFood overloads.
    /// </summary>
    public class SingleplayerFoodService : ISingleplayerFoodService
    {
        private readonly Dictionary<ItemKey, FoodStats> _foods = new Dictionary<ItemKey, FoodStats>();

        public IList<IReleasable> Release()
        {
            // Empties the table, so lookups after release fall back to default stats.
            _foods.Clear();

            return null;
        }

        /// <summary>
        /// Unknown items give a zero-valued FoodStats, so eating them changes nothing and there is
        /// no need to check first.
        /// </summary>
        public FoodStats GetStat(int id, int metadata = 0)
        {
            var key = new ItemKey(id, metadata);

            return _foods.ContainsKey(key) ? _foods[key] : new FoodStats();
        }

        /// <summary>
        /// Unlike GetStat, an unknown item gives null here rather than an empty list.
        /// </summary>
        public List<pStatusEffectType> GetStatusEffect(int id, int metadata = 0)
        {
            var key = new ItemKey(id, metadata);

            return _foods.ContainsKey(key) ? _foods[key].StatusEffects : null;
        }

        protected void AddFood(int id, short foodLevel, float saturationLevel, params pStatusEffectType[] statusEffects)
        {
            var key = new ItemKey(id, 0);

            // Dictionary.Add throws on a duplicate id and metadata pair, so each food may be
            // registered only once.
            _foods.Add(key, new FoodStats(foodLevel, saturationLevel, statusEffects));
        }

        protected void AddFood(int id, int metadata, short foodLevel, float saturationLevel, params pStatusEffectType[] statusEffects)
        {
            var key = new ItemKey(id, metadata);

            _foods.Add(key, new FoodStats(foodLevel, saturationLevel, statusEffects));
        }
    }

    public struct FoodStats
    {
        public short FoodLevel;
        public float SaturationLevel;
        public List<pStatusEffectType> StatusEffects;

        public FoodStats(short foodLevel, float saturationLevel, params pStatusEffectType[] statusEffects)
        {
            FoodLevel = foodLevel;
            SaturationLevel = saturationLevel;
            // Copies the params array into a new list so later changes to the caller's array do
            // not reach the stored stats.
            StatusEffects = statusEffects != null ? new List<pStatusEffectType>(statusEffects) : null;
        }
    }
}
