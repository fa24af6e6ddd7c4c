/*
 * Keeps two lookup tables for potion items, both keyed by the item's metadata value.
 * ItemPotionInfos gives each potion its localization key, its strength or length suffix and its
 * texture name. InfoPotionColors is built from ItemPotionInfos when the type is first used, so
 * every effect potion in the first table gets a colour. Water, awkward, thick and mundane get no
 * colour.
 */
using System.Collections.Generic;
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// The potions by metadata, as the brewing recipes make them and the status effects read
    /// them: 8193 and up are the effect potions, 32 added for the stronger form ("II") and 64 for
    /// the longer one ("+"); 0 is water, 16 awkward, 32 thick and 8192 mundane.
    /// </summary>
    public static class PotionHelper
    {
        /// <summary>
        /// Stored on the info of each +32 entry. Forms with no suffix store an empty string
        /// instead.
        /// </summary>
        private const string Stronger = " II";
        /// <summary>
        /// Stored on the info of each +64 entry.
        /// </summary>
        private const string Longer = " +";

        /// <summary>
        /// A key written twice would make the collection initializer throw when the type is first
        /// used. The base effects run from 8193 to 8206, with no 8199. Not every effect has both
        /// forms: fire resistance, night vision, weakness, slowness, water breathing and
        /// invisibility have no +32 form, and healing and harming have no +64 form.
        /// </summary>
        public static readonly Dictionary<int, PotionInfo> ItemPotionInfos = new Dictionary<int, PotionInfo>
        {
            { 0, new PotionInfo(LangResources.Potions.Water, "", "water") },
            { 16, new PotionInfo(LangResources.Potions.Awkward, "", "awkward") },
            { 32, new PotionInfo(LangResources.Potions.Thick, "", "thick") },
            { 8192, new PotionInfo(LangResources.Potions.Mundane, "", "mundane") },
            { 8193, new PotionInfo(LangResources.Potions.Regeneration, "", "regeneration") },
            { 8225, new PotionInfo(LangResources.Potions.Regeneration, Stronger, "regeneration") },
            { 8257, new PotionInfo(LangResources.Potions.Regeneration, Longer, "regeneration") },
            { 8194, new PotionInfo(LangResources.Potions.Swiftness, "", "swiftness") },
            { 8226, new PotionInfo(LangResources.Potions.Swiftness, Stronger, "swiftness") },
            { 8258, new PotionInfo(LangResources.Potions.Swiftness, Longer, "swiftness") },
            { 8195, new PotionInfo(LangResources.Potions.FireResistance, "", "fireresistance") },
            { 8259, new PotionInfo(LangResources.Potions.FireResistance, Longer, "fireresistance") },
            { 8196, new PotionInfo(LangResources.Potions.Poison, "", "poison") },
            { 8228, new PotionInfo(LangResources.Potions.Poison, Stronger, "poison") },
            { 8260, new PotionInfo(LangResources.Potions.Poison, Longer, "poison") },
            { 8197, new PotionInfo(LangResources.Potions.Healing, "", "healing") },
            { 8229, new PotionInfo(LangResources.Potions.Healing, Stronger, "healing") },
            { 8198, new PotionInfo(LangResources.Potions.NightVision, "", "nightvision") },
            { 8262, new PotionInfo(LangResources.Potions.NightVision, Longer, "nightvision") },
            { 8200, new PotionInfo(LangResources.Potions.Weakness, "", "weakness") },
            { 8264, new PotionInfo(LangResources.Potions.Weakness, Longer, "weakness") },
            { 8201, new PotionInfo(LangResources.Potions.Strength, "", "strength") },
            { 8233, new PotionInfo(LangResources.Potions.Strength, Stronger, "strength") },
            { 8265, new PotionInfo(LangResources.Potions.Strength, Longer, "strength") },
            { 8202, new PotionInfo(LangResources.Potions.Slowness, "", "slowness") },
            { 8266, new PotionInfo(LangResources.Potions.Slowness, Longer, "slowness") },
            { 8203, new PotionInfo(LangResources.Potions.Leaping, "", "leaping") },
            { 8235, new PotionInfo(LangResources.Potions.Leaping, Stronger, "leaping") },
            { 8267, new PotionInfo(LangResources.Potions.Leaping, Longer, "leaping") },
            { 8204, new PotionInfo(LangResources.Potions.Harming, "", "harming") },
            { 8236, new PotionInfo(LangResources.Potions.Harming, Stronger, "harming") },
            { 8205, new PotionInfo(LangResources.Potions.WaterBreathing, "", "waterbreathing") },
            { 8269, new PotionInfo(LangResources.Potions.WaterBreathing, Longer, "waterbreathing") },
            { 8206, new PotionInfo(LangResources.Potions.Invisibility, "", "invisibility") },
            { 8270, new PotionInfo(LangResources.Potions.Invisibility, Longer, "invisibility") }
        };

        /// <summary>
        /// The colour of each effect potion, stronger and longer forms alike.
        /// </summary>
        public static readonly Dictionary<int, Color> InfoPotionColors = CreateColors();

        /// <summary>
        /// Runs while InfoPotionColors is being initialized and reads ItemPotionInfos. This only
        /// works because static fields are initialized in the order they are written. If
        /// InfoPotionColors were declared above ItemPotionInfos, the loop would read a null
        /// dictionary.
        /// </summary>
        private static Dictionary<int, Color> CreateColors()
        {
            // Holds one colour per base effect only. The +32 and +64 forms find their colour here
            // after the mask below clears those bits.
            var baseColors = new Dictionary<int, Color>
            {
                { 8193, new Color(0.80f, 0.36f, 0.67f) },
                { 8194, new Color(0.49f, 0.69f, 0.78f) },
                { 8195, new Color(0.89f, 0.60f, 0.23f) },
                { 8196, new Color(0.31f, 0.58f, 0.19f) },
                { 8197, new Color(0.97f, 0.14f, 0.14f) },
                { 8198, new Color(0.12f, 0.12f, 0.63f) },
                { 8200, new Color(0.28f, 0.30f, 0.28f) },
                { 8201, new Color(0.58f, 0.14f, 0.14f) },
                { 8202, new Color(0.35f, 0.42f, 0.51f) },
                { 8203, new Color(0.13f, 0.99f, 0.30f) },
                { 8204, new Color(0.26f, 0.04f, 0.04f) },
                { 8205, new Color(0.18f, 0.32f, 0.60f) },
                { 8206, new Color(0.50f, 0.51f, 0.57f) }
            };

            // Only metadata values with a known colour get a key, so a lookup in the result can
            // miss.
            var colors = new Dictionary<int, Color>();
            // For example, 8257 is 8192 + 64 + 1; masking leaves 8193, so it gets the regeneration
            // colour.
            foreach (var metadata in ItemPotionInfos.Keys)
            {
                // The stronger (+32) and longer (+64) forms share the colour of their effect.
                var effect = metadata & ~(32 | 64);
                Color color;
                // The non-effect potions are skipped here. Thick (32) masks to 0, and 0, 16 and
                // 8192 have no base colour.
                if (baseColors.TryGetValue(effect, out color))
                    colors[metadata] = color;
            }

            // That leaves 31 entries: the 35 potions in the table less the four with no effect.
            return colors;
        }
    }
}
