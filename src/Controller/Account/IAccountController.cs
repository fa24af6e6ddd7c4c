using System;

namespace Planet.Controller.Account
{
    /// <summary>
    /// Login, session and account windows; raises what the application must react to.
    /// </summary>
    public interface IAccountController : IInteractableViewController
    {
        event Action EscapePressed;
        event Action LoginFailed;
        event Action RemoteLogout;
        event Action RestoreSessionFailed;
        event Action QuitGame;
        event Action ChangeServer;

        void ProcessConnectionSuccessful(bool connectingToTheOtherServer = false);
        void GoOffline();
    }
}
