using Uniject;

namespace Planet.View.Game.Shared
{
    /// <summary>
    /// A view made from a prefab at run time, many times over (list rows, icons, pooled effects).
    /// </summary>
    public interface IRuntimeInstantiatedItem : ITestableComponent
    {
    }
}
