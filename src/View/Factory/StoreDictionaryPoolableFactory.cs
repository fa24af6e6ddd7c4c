/*
 * Specializes the generic dictionary-backed poolable factory to long keys and IStoreItemView
 * values, passing the Ninject kernel to its base.
 */
namespace Planet.View.Factory
{
    using Store.StoreItem;
    using Ninject;
    using Uniject;

    internal class StoreDictionaryPoolableFactory : DictionaryPoolableFactory<long, IStoreItemView>, IStoreDictionaryPoolableFactory
    {
        public StoreDictionaryPoolableFactory(IKernel kernel) : base(kernel)
        {
        }
    }
}
