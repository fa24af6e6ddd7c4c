/*
 * Switches the active audio listener between menu and game; the game listener is supplied through
 * SetGameAudioListener.
 */
namespace Planet.Service.Audio
{
    using UnityEngine;

    public interface IAudioListenerService
    {
        void SwitchToMenuListener();

        void SwitchToGameListener();

        void SetGameAudioListener(AudioListener audioListener);
    }
}
