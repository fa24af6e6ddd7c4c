/*
 * Holds a fixed table of edible items, keyed by item id and metadata, that maps each to food
 * points, saturation and an optional list of status effects. The constructor fills the table once.
 * GetStat and GetStatusEffect then look entries up, with metadata defaulting to 0 so plain items
 * need no second argument. Unknown keys give a zeroed FoodStats or a null effect list instead of
 * failing. Release empties the table, after which every lookup behaves as unknown.
 */
using System.Collections.Generic;
using protocol;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Food
{
    public class SingleplayerFoodService : ISingleplayerFoodService
    {
        /// <summary>
        /// Lookups rely on ItemKey comparing equal for the same id and metadata pair; the same id
        /// with different metadata makes separate rows.
        /// </summary>
        private readonly Dictionary<ItemKey, FoodStats> _foods = new Dictionary<ItemKey, FoodStats>();

        public SingleplayerFoodService()
        {
            // Food points and saturation of each food, and the effects StatusEffectService holds data
            // for (null: none). The milk bucket and the cake give an empty list, which clears every effect.
            AddFood(260, 4, 2.4f, null);
            // A lone null argument is taken as the params array itself rather than as one element,
            // so FoodStats stores a null effect list for these entries.
            AddFood(297, 5, 6f, null);
            AddFood(319, 3, 1.8f, null);
            AddFood(320, 8, 12.8f, null);
            // (322, 0) here and (322, 1) on the next line are distinct keys, letting one item id
            // carry different stats and effects by metadata.
            AddFood(322, 4, 9.6f, pStatusEffectType.Regeneration, pStatusEffectType.Absorption);
            AddFood(322, 1, 4, 9.6f, pStatusEffectType.Regeneration, pStatusEffectType.Absorption,
                pStatusEffectType.Resistance, pStatusEffectType.FireResistance);
            AddFood(282, 6, 7.2f, null);
            // With no effect arguments, params passes an empty array, so this entry's list is
            // empty rather than null, and GetStatusEffect returns the two differently.
            AddFood(335, 0, 0f);
            AddFood(349, 2, 0.4f, null);
            // Metadata 0 to 3 of id 349 each get their own entry, and only metadata 3 carries
            // effects.
            AddFood(349, 1, 2, 0.4f, null);
            AddFood(349, 2, 1, 0.2f, null);
            AddFood(349, 3, 1, 0.2f, pStatusEffectType.Hunger, pStatusEffectType.Poison, pStatusEffectType.Nausea);
            AddFood(350, 5, 6f, null);
            AddFood(350, 1, 6, 9.6f, null);
            AddFood(357, 2, 0.4f, null);
            AddFood(360, 2, 1.2f, null);
            AddFood(363, 3, 1.8f, null);
            AddFood(364, 8, 12.8f, null);
            AddFood(365, 2, 1.2f, pStatusEffectType.Hunger);
            AddFood(366, 6, 7.2f, null);
            AddFood(367, 4, 0.8f, pStatusEffectType.Hunger);
            AddFood(375, 2, 3.2f, pStatusEffectType.Poison);
            AddFood(391, 3, 3.6f, null);
            AddFood(392, 1, 0.6f, null);
            AddFood(393, 5, 6f, null);
            AddFood(394, 2, 1.2f, pStatusEffectType.Poison);
            AddFood(396, 6, 14.4f, null);
            AddFood(400, 8, 4.8f, null);
            AddFood(411, 3, 1.8f, null);
            AddFood(412, 5, 6f, null);
            AddFood(413, 10, 12f, null);
            AddFood(423, 2, 1.2f, null);
            AddFood(424, 6, 9.6f, null);
            AddFood(434, 1, 1.2f, null);
            AddFood(436, 6, 7.2f, null);
            // The cake block, eaten a slice at a time where it stands.
            AddFood(92, 2, 0.4f);
            // Potions: food 0, the effect their metadata names.
            foreach (var potion in new[] { 8196, 8260, 8228 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Poison);
            foreach (var potion in new[] { 8193, 8257, 8225 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Regeneration);
            foreach (var potion in new[] { 8197, 8229 }) AddFood(373, potion, 0, 0f, pStatusEffectType.InstantHealth);
            foreach (var potion in new[] { 8204, 8236 }) AddFood(373, potion, 0, 0f, pStatusEffectType.InstantDamage);
            foreach (var potion in new[] { 8195, 8259 }) AddFood(373, potion, 0, 0f, pStatusEffectType.FireResistance);
            foreach (var potion in new[] { 8201, 8265, 8233 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Strength);
            foreach (var potion in new[] { 8198, 8262 }) AddFood(373, potion, 0, 0f, pStatusEffectType.NightVision);
            foreach (var potion in new[] { 8206, 8270 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Invisibility);
            foreach (var potion in new[] { 8200, 8264 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Weakness);
            foreach (var potion in new[] { 8194, 8258, 8226 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Swiftness);
            foreach (var potion in new[] { 8202, 8266 }) AddFood(373, potion, 0, 0f, pStatusEffectType.Slow);
            foreach (var potion in new[] { 8205, 8269 }) AddFood(373, potion, 0, 0f, pStatusEffectType.WaterBreath);
            foreach (var potion in new[] { 8203, 8267, 8235 }) AddFood(373, potion, 0, 0f, pStatusEffectType.JumpBoost);
        }

        public IList<IReleasable> Release()
        {
            // Afterwards GetStat returns an all-zero FoodStats for every id and GetStatusEffect
            // returns null.
            _foods.Clear();

            return null;
        }

        public FoodStats GetStat(int id, int metadata = 0)
        {
            var key = new ItemKey(id, metadata);

            // For an unknown key the result is default(FoodStats): FoodLevel 0, SaturationLevel 0
            // and null StatusEffects, so adding it to a hunger bar changes nothing.
            return _foods.ContainsKey(key) ? _foods[key] : new FoodStats();
        }

        public List<pStatusEffectType> GetStatusEffect(int id, int metadata = 0)
        {
            var key = new ItemKey(id, metadata);

            // Returns the stored list itself, not a copy, so a caller that modifies it changes the
            // table entry; null means either an unknown key or a food registered with null.
            return _foods.ContainsKey(key) ? _foods[key].StatusEffects : null;
        }

        protected void AddFood(int id, short foodLevel, float saturationLevel, params pStatusEffectType[] statusEffects)
        {
            var key = new ItemKey(id, 0);

            // Dictionary.Add throws ArgumentException on a key already present, so each id and
            // metadata pair may be registered only once.
            _foods.Add(key, new FoodStats(foodLevel, saturationLevel, statusEffects));
        }

        protected void AddFood(int id, int metadata, short foodLevel, float saturationLevel, params pStatusEffectType[] statusEffects)
        {
            var key = new ItemKey(id, metadata);

            _foods.Add(key, new FoodStats(foodLevel, saturationLevel, statusEffects));
        }
    }

    /// <summary>
    /// A value type whose StatusEffects field is a reference, so copies of one FoodStats share the
    /// same list.
    /// </summary>
    public struct FoodStats
    {
        public short FoodLevel;
        public float SaturationLevel;
        public List<pStatusEffectType> StatusEffects;

        public FoodStats(short foodLevel, float saturationLevel, params pStatusEffectType[] statusEffects)
        {
            FoodLevel = foodLevel;
            SaturationLevel = saturationLevel;
            // The params array is copied into a new list, so later changes to the caller's array
            // don't reach the stored effects.
            StatusEffects = statusEffects != null ? new List<pStatusEffectType>(statusEffects) : null;
        }
    }
}
