/*
 * Extends the touch input controller with a fly mode switch.
 */
using Uniject.Interface;

namespace Planet.Service.UserInput
{
    public interface ICreativeTouchInputController : ITouchInputController, IReleasable
    {
        void SetFlyMode(bool flyMode);
    }
}
