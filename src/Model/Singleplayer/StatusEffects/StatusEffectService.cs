/*
 * Keeps a fixed table that ties an item, given as an id and metadata pair, to status effects. Each
 * registration files its data under the effect type and the pair, and also records which type the
 * pair maps to, in a separate map when the registration is flagged reverse. GetEffectData looks up
 * by type and pair and returns null when either is absent, while GetEffectType maps a pair back to
 * a single type, preferring the reverse map when asked. The table is filled only in the
 * constructor, and Release empties the data part.
 */
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.StatusEffects
{
    public class StatusEffectService : IStatusEffectService, Uniject.Interface.IReleasable
    {
        /// <summary>
        /// Per-type tables from item key to data; one key may appear under several types, each with
        /// its own data.
        /// </summary>
        private readonly Dictionary<pStatusEffectType, Dictionary<ItemKey, StatusEffectData>> _effectsData = new Dictionary<pStatusEffectType, Dictionary<ItemKey, StatusEffectData>>();
        /// <summary>
        /// Key to type for non-reverse registrations; when several types register the same key, the
        /// last one wins.
        /// </summary>
        private readonly Dictionary<ItemKey, pStatusEffectType> _effectTypes = new Dictionary<ItemKey, pStatusEffectType>();
        /// <summary>
        /// Key to type, filled only by registrations with isReverse set.
        /// </summary>
        private readonly Dictionary<ItemKey, pStatusEffectType> _reverseEffectTypes = new Dictionary<ItemKey, pStatusEffectType>( );

        public StatusEffectService()
        {
            // Registrations run in order, and a later one with the same type and key replaces the
            // earlier data: (322, 0) gets Regeneration data here and again in the second block, so
            // the second block's arguments are what GetEffectData returns for it.
            AddStatusEffect(new StatusEffectData(30,0, 0.3f), pStatusEffectType.Hunger, 365);
            AddStatusEffect(new StatusEffectData(30, 0, 0.8f), pStatusEffectType.Hunger, 367);
            AddStatusEffect(new StatusEffectData(15, 3, 1), pStatusEffectType.Hunger, 349, 3 );
            AddStatusEffect(new StatusEffectData(4, 0, 1), pStatusEffectType.Poison, 375 );
            AddStatusEffect(new StatusEffectData(4, 0, 0.6f), pStatusEffectType.Poison, 394);
            AddStatusEffect(new StatusEffectData(45,0), pStatusEffectType.Poison, 373, 8196);
            AddStatusEffect(new StatusEffectData(90,0), pStatusEffectType.Poison, 373, 8260);
            AddStatusEffect(new StatusEffectData(21,1), pStatusEffectType.Poison, 373, 8228);
            AddStatusEffect(new StatusEffectData(60,4, 1), pStatusEffectType.Poison, 349, 3 );
            AddStatusEffect(new StatusEffectData(45,0), pStatusEffectType.Regeneration, 373, 8193);
            AddStatusEffect(new StatusEffectData(90,0), pStatusEffectType.Regeneration, 373, 8257);
            AddStatusEffect(new StatusEffectData(21,1), pStatusEffectType.Regeneration, 373, 8225);
            AddStatusEffect(new StatusEffectData(5,2, 1), pStatusEffectType.Regeneration, 322);
            AddStatusEffect(new StatusEffectData(20,2), pStatusEffectType.Regeneration, 322, 1);
            AddStatusEffect(new StatusEffectData(120,0), pStatusEffectType.Absorption, 322);
            AddStatusEffect(new StatusEffectData(120, 3, 1), pStatusEffectType.Absorption, 322, 1);
            AddStatusEffect(new StatusEffectData(0,0,1), pStatusEffectType.InstantHealth,373, 8197);
            AddStatusEffect(new StatusEffectData(0,1,1), pStatusEffectType.InstantHealth,373, 8229);
            AddStatusEffect(new StatusEffectData(0,0,1), pStatusEffectType.InstantDamage,373, 8204);
            AddStatusEffect(new StatusEffectData(0,1,1), pStatusEffectType.InstantDamage,373, 8236);
            AddStatusEffect(new StatusEffectData(180),pStatusEffectType.FireResistance, 373,8195);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.FireResistance, 373, 8259);
            AddStatusEffect(new StatusEffectData(300, 0,1), pStatusEffectType.FireResistance, 322, 1);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Strength, 373, 8201);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.Strength, 373, 8265);
            AddStatusEffect(new StatusEffectData(90,1), pStatusEffectType.Strength, 373, 8233);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.NightVision, 373, 8198);
            AddStatusEffect(new StatusEffectData(480),pStatusEffectType.NightVision, 373, 8262);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Invisibility, 373, 8206);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.Invisibility, 373, 8270);
            AddStatusEffect(new StatusEffectData(120), pStatusEffectType.Weakness, 373, 8200);
            AddStatusEffect(new StatusEffectData(240), pStatusEffectType.Weakness, 373, 8264);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Swiftness, 373, 8194);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.Swiftness, 373, 8258);
            AddStatusEffect(new StatusEffectData(90,1), pStatusEffectType.Swiftness, 373, 8226);
            AddStatusEffect(new StatusEffectData(90), pStatusEffectType.Slow, 373, 8202);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Slow, 373, 8266);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.WaterBreath, 373, 8205);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.WaterBreath, 373, 8269);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.JumpBoost, 373, 8203);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.JumpBoost, 373, 8267);
            AddStatusEffect(new StatusEffectData(90,1), pStatusEffectType.JumpBoost, 373, 8235);

            // This block repeats some keys from the one above; (375, 0) and (394, 0) are
            // registered under Poison again with equal arguments.
            AddStatusEffect( new StatusEffectData( 4, 0, 1 ), pStatusEffectType.Poison, 375 );
            AddStatusEffect(new StatusEffectData(300 , 0,1), pStatusEffectType.Resistance, 322, 1);
            AddStatusEffect(new StatusEffectData(4, 0, 0.6f), pStatusEffectType.Poison, 394);
            AddStatusEffect(new StatusEffectData(45,0), pStatusEffectType.Poison, 438, 8196);
            AddStatusEffect(new StatusEffectData(90,0), pStatusEffectType.Poison, 438, 8260);
            AddStatusEffect(new StatusEffectData(21,1), pStatusEffectType.Poison, 438, 8228);
            AddStatusEffect(new StatusEffectData(45,0), pStatusEffectType.Regeneration, 438, 8193);
            AddStatusEffect(new StatusEffectData(90,0), pStatusEffectType.Regeneration, 438, 8257);
            AddStatusEffect(new StatusEffectData(21,1), pStatusEffectType.Regeneration, 438, 8225);
            AddStatusEffect(new StatusEffectData(5, 1, 1), pStatusEffectType.Regeneration, 322);
            AddStatusEffect(new StatusEffectData(120,0), pStatusEffectType.Absorption, 322);
            AddStatusEffect(new StatusEffectData(0,0,1), pStatusEffectType.InstantHealth,438, 8197);
            AddStatusEffect(new StatusEffectData(0,1,1), pStatusEffectType.InstantHealth,438, 8229);
            // Reverse registrations: (438, 8204) maps to InstantHealth in the reverse map while
            // the lines below map it to InstantDamage in the normal one, and (438, 8197) is the
            // mirror case, so GetEffectType answers differently depending on isReverse.
            AddStatusEffect(new StatusEffectData(0,0,1), pStatusEffectType.InstantHealth,438, 8204, true);
            AddStatusEffect(new StatusEffectData(0,1,1), pStatusEffectType.InstantHealth,438, 8236, true);
            AddStatusEffect(new StatusEffectData(0,0,1), pStatusEffectType.InstantDamage,438, 8204);
            AddStatusEffect(new StatusEffectData(0,1,1), pStatusEffectType.InstantDamage,438, 8236);
            AddStatusEffect(new StatusEffectData(0,0,1), pStatusEffectType.InstantDamage,438, 8197,true);
            AddStatusEffect(new StatusEffectData(0,1,1), pStatusEffectType.InstantDamage,438, 8229,true);
            AddStatusEffect(new StatusEffectData(180),pStatusEffectType.FireResistance, 438,8195);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.FireResistance, 438, 8259);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Strength, 438, 8201);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.Strength, 438, 8265);
            AddStatusEffect(new StatusEffectData(90,1), pStatusEffectType.Strength, 438, 8233);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.NightVision, 438, 8198);
            AddStatusEffect(new StatusEffectData(480),pStatusEffectType.NightVision, 438, 8262);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Invisibility, 438, 8206);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.Invisibility, 438, 8270);
            AddStatusEffect(new StatusEffectData(120), pStatusEffectType.Weakness, 438, 8200);
            AddStatusEffect(new StatusEffectData(240), pStatusEffectType.Weakness, 438, 8264);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Swiftness, 438, 8194);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.Swiftness, 438, 8258);
            AddStatusEffect(new StatusEffectData(90,1), pStatusEffectType.Swiftness, 438, 8226);
            AddStatusEffect(new StatusEffectData(90), pStatusEffectType.Slow, 438, 8202);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.Slow, 438, 8266);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.WaterBreath, 438, 8205);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.WaterBreath, 438, 8269);
            AddStatusEffect(new StatusEffectData(180), pStatusEffectType.JumpBoost, 438, 8203);
            AddStatusEffect(new StatusEffectData(480), pStatusEffectType.JumpBoost, 438, 8267);
            AddStatusEffect(new StatusEffectData(90,1), pStatusEffectType.JumpBoost, 438, 8235);
            // Last registration for (349, 3), which Hunger and Poison also use: GetEffectType(349,
            // 3) now returns Nausea, while GetEffectData still finds the Hunger and Poison entries
            // under their own types.
            AddStatusEffect(new StatusEffectData(15,2), pStatusEffectType.Nausea, 349, 3);
        }

        /// <summary>
        /// Only the per-type data is cleared, and entries are added only by the constructor, so
        /// afterwards GetEffectData returns null for every query while GetEffectType still answers;
        /// null is returned in place of a list.
        /// </summary>
        public IList<Uniject.Interface.IReleasable> Release() {
            _effectsData.Clear();
            return null;
        }

        /// <summary>
        /// metadata defaults to 0, so GetEffectData(Absorption, 322) reads the (322, 0) entry.
        /// </summary>
        public StatusEffectData GetEffectData(pStatusEffectType effectType, int id, int metadata = 0)
        {
            if (!_effectsData.ContainsKey(effectType)) {
                return null;
            }

            // A fresh key is built for the lookup, so it matches stored keys only through
            // ItemKey's equality and hashing.
            ItemKey key = new ItemKey( id, metadata );

            return _effectsData[effectType].ContainsKey(key) ? _effectsData[effectType][key] : null;
        }

        /// <summary>
        /// With isReverse set, a key found in the reverse map returns that type; otherwise the
        /// normal map is used. For example, (438, 8204) gives InstantHealth when reversed and
        /// InstantDamage when not, and (438, 8193) gives Regeneration both ways. A key in neither
        /// map makes the Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public pStatusEffectType GetEffectType( int id, int metadata = 0, bool isReverse = false )
        {
            ItemKey key = new ItemKey( id, metadata );
            if ( isReverse && _reverseEffectTypes.ContainsKey( key ) )
            {
                return _reverseEffectTypes[ key ];
            }

            return _effectTypes[ key ];
        }

        /// <summary>
        /// Creates the inner table for a type on first use, then stores or overwrites the data; a
        /// reverse registration still stores data under its type but records the type only in the
        /// reverse map.
        /// </summary>
        private void AddStatusEffect( StatusEffectData data, pStatusEffectType effectType, int id, int metadata = 0, bool isReverse = false )
        {
            if ( !_effectsData.ContainsKey( effectType ) )
            {
                _effectsData[effectType] = new Dictionary<ItemKey, StatusEffectData>();
            }

            ItemKey key = new ItemKey( id, metadata );

            _effectsData[ effectType ][ key ] = data;

            if ( isReverse )
            {
                _reverseEffectTypes[ key ] = effectType;
                return;
            }

            _effectTypes[ key ] = effectType;
        }
    }
}
