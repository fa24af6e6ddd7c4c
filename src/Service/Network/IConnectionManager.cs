/*
 * Declares a higher-level connection contract: lifecycle calls, connection flags that are partly
 * settable, and events for connection outcomes and mode changes. Unlike IConnectionService, its
 * Connect takes no address; the current address is exposed as a string and int pair instead.
 */
using System;
using Planet.Enums;
using Planet.Tools;

namespace Planet.Service.Network
{
    public interface IConnectionManager
    {
        event Action<ProtoAction> ActionSent;
        /// <summary>
        /// Carries a bool, as do ConnectionSuccessful and ProcessSpinnerInterrupt; the interface
        /// gives these flags no names.
        /// </summary>
        event Action<bool> ConnectingInterrupted;
        event Action ConnectionLostDialogShown;
        event Action<bool> ConnectionSuccessful;
        event Action Disconnected;
        event Action NetworkErrorHappened;  
        event Action OfflineModeSelected;
        event Action Reconnecting;
        event Action RemainOffline;
        event Action UpdateNeeded; 

        bool ConnectingToTheOtherServer { get; set; }
        Couple<string, int> CurrentAddress { get; }
        bool DontShowRateUs { get; }
        bool GameWithFocus { get; set; }
        bool IsConnected { get; }
        bool MultiplayerMode { get; }
        bool UseDefaultServer { get; set; }       

        void CheckAndInvokeAction(Action action);
        void Connect();
        void Disconnect();
        void GoOffline();
        void GoOnline();
        void GracefulDisconnect();
        void ProcessSpinnerInterrupt(bool process);
        void UserActivity();

        /// <summary>
        /// Declared after the methods rather than with the other events.
        /// </summary>
        event Action StartSingleplayerSurvivalMode;
    }
}
