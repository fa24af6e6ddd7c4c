using Uniject;

namespace Planet.View.Game
{
    /// <summary>
    /// Keeps scene fog off while the interface cameras render.
    /// </summary>
    public interface ICameraFogDisabler : ITestableComponent
    {
    }
}
