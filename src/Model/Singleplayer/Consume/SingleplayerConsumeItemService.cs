/*
 * Maps a consumed item to the item left behind after use. At construction, Init fills two tables:
 * exact id-plus-metadata pairs, and id-only fallbacks that apply to any metadata.
 * GetConsumeChangeItem checks the exact table first, then the id-only table, and returns null when
 * neither holds the id. Release empties both tables.
 */
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.Consume
{
    public class SingleplayerConsumeItemService : ISingleplayerConsumeItemService
    {
        protected Dictionary<ItemKey, ItemKey> Cache = new Dictionary<ItemKey, ItemKey>();
        protected Dictionary<int, ItemKey> CacheWithoutMeta = new Dictionary<int, ItemKey>();

        public SingleplayerConsumeItemService()
        {
            Init();
        }

        public ItemKey? GetConsumeChangeItem(int id, int metadata = 0)
        {
            var key = new ItemKey(id, metadata);
            // Example: (373, 5) has no exact entry, so the id-only entry for 373 yields (374, 0).
            // (335, 1) matches neither table and gives null.
            return Cache.ContainsKey(key) ? Cache[key] : CacheWithoutMeta.ContainsKey(id) ? CacheWithoutMeta[id] : (ItemKey?)null;
        }

        private void AddConsumePair(ItemKey source, ItemKey result)
        {
            Cache[source] = result;
        }

        private void AddConsumePair(int source, ItemKey result)
        {
            CacheWithoutMeta[source] = result;
        }

        private void Init()
        {
            AddConsumePair(new ItemKey(335, 0), new ItemKey(325, 0));
            AddConsumePair(new ItemKey(436, 0), new ItemKey(281, 0));
            AddConsumePair(new ItemKey(282, 0), new ItemKey(281, 0));
            AddConsumePair(new ItemKey(413, 0), new ItemKey(281, 0));
            AddConsumePair(373, new ItemKey(374, 0));
        }

        public IList<IReleasable> Release()
        {
            Cache.Clear();
            CacheWithoutMeta.Clear();
            return null;
        }
    }
}
