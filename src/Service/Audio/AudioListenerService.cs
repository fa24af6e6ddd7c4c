/*
 * Keeps one Unity AudioListener enabled at a time, switching between the game listener handed in
 * through SetGameAudioListener and a menu listener that is found or added on the interface camera
 * the first time it is needed. Either listener may be missing: switching then leaves it alone, and
 * logs a warning only when it should have been turned on.
 */
namespace Planet.Service.Audio
{
    using Planet.Tools;
    using Planet.View.UIRootInheritor;
    using UnityEngine;

    /// <summary>
    /// Only one listener hears the scene: the interface camera's in the menus, the player's head
    /// in a game.
    /// </summary>
    public class AudioListenerService : IAudioListenerService
    {
        private readonly IUIRootInheritor _uiRoot;
        /// <summary>
        /// Null until SetGameAudioListener is called; until then switching only turns the menu
        /// listener on or off.
        /// </summary>
        private AudioListener _gameListener;
        private AudioListener _menuListener;

        public AudioListenerService(IUIRootInheritor uiRoot)
        {
            _uiRoot = uiRoot;
        }

        public void SwitchToMenuListener()
        {
            // Turning the old listener off first keeps two listeners from being enabled together.
            SetEnabled(_gameListener, false);
            SetEnabled(MenuListener, true);
        }

        public void SwitchToGameListener()
        {
            SetEnabled(MenuListener, false);
            SetEnabled(_gameListener, true);
        }

        public void SetGameAudioListener(AudioListener audioListener)
        {
            _gameListener = audioListener;
        }

        /// <summary>
        /// The listener on the interface camera; none when the interface has no camera.
        /// </summary>
        private AudioListener MenuListener
        {
            get
            {
                // While the interface has no camera this stays null and is tried again on the next
                // read; once found, the listener is kept.
                if (_menuListener == null && _uiRoot.Camera != null)
                {
                    GameObject camera = _uiRoot.Camera.gameObject;
                    // A listener already on the camera is reused, so the camera never gets a
                    // second one.
                    _menuListener = camera.GetComponent<AudioListener>() ?? camera.AddComponent<AudioListener>();
                }
                return _menuListener;
            }
        }

        private static void SetEnabled(AudioListener listener, bool enabled)
        {
            if (listener != null)
            {
                listener.enabled = enabled;
            }
            else if (enabled)
            {
                SLogger.LogWarning(SLogger.LogComponents.Options, () => "No audio listener to switch on");
            }
        }
    }
}
