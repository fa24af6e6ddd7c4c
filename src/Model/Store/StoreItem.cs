/*
 * Common base for store entries holding id, name, revenue amount and sprite path; subclasses
 * supply the price text and item type.
 */
using Planet.Enums.Store;

namespace Planet.Model.Store
{
    internal abstract class StoreItem : IStoreItem
    {
        protected StoreItem(long id, string name, long revenueAmount)
        {
            Id = id;
            Name = name;
            RevenueAmount = revenueAmount;
        }

        public long Id { get; private set; }

        public virtual string Name { get; private set; }

        public long RevenueAmount { get; private set; }

        public string Sprite { get; protected set; }

        public abstract string PriceString { get; }

        public abstract StoreItemType StoreItemType { get; }

        /// <summary>
        /// Equality and hash use Id only, so entries of different subclasses that share an Id are
        /// equal and collide in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as StoreItem;

            return item != null && Id.Equals(item.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
