/*
 * Adds a read-only baby flag to the mob entity view.
 */
using Uniject;
using Uniject.Interface;

namespace Planet.View.Entity
{
    public interface IBreedableMobEntityView : IMobEntityView
    {
        bool IsBaby { get; }
    }
}
