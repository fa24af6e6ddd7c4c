/*
 * Adds Stop to both the survival touch controller and the survival user input service for tutorial
 * use.
 */
using Planet.Model.Tutorial;
using Uniject.Interface;

namespace Planet.Service.UserInput
{
    public interface ITutorialTouchInputController : ISurvivalTouchInputController, ITouchInputController, IReleasable
    {
        void Stop();
    }

    public interface ITutorialUserInputService : ISurvivalUserInputService, IUserInputService, IReleasable
    {
        void Stop();
    }
}
