using Uniject.Interface;

namespace Planet.Service.UserInput
{
    /// <summary>
    /// User input for creative mode, whose touch controller reports fly-mode changes.
    /// </summary>
    public interface ICreativeUserInputService : IUserInputService, IReleasable
    {
    }
}
