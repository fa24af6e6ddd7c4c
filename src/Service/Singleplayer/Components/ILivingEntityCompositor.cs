using Uniject.Interface;

namespace Planet.Service.Singleplayer.Components
{
    /// <summary>
    /// The components of a living entity. Releasing it returns the components that are to be
    /// released with the entity.
    /// </summary>
    public interface ILivingEntityCompositor : ICompositor, IReleasable
    {
    }
}
