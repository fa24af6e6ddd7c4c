using Uniject.Interface;

namespace Planet.Service.UserInput
{
    /// <summary>
    /// Touch controller for survival mode; it adds nothing to the base contract, the type tells the modes apart.
    /// </summary>
    public interface ISurvivalTouchInputController : ITouchInputController, IReleasable
    {
    }
}
