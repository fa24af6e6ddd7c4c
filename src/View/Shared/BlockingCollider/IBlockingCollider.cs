/*
 * Releasable blocking collider with a Show and Close pair.
 */
using Uniject.Interface;

namespace Planet.View.Shared.BlockingCollider
{
    public interface IBlockingCollider : IReleasable
    {
        void Show();
        void Close();
    }
}
