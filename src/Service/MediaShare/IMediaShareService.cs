/*
 * Takes screenshots and starts or stops video recording, with flags for recording support and for
 * an active recording. Two events concern screenshots, and ScreenshotTaken passes a string, the
 * Texture2D and a bool.
 */
namespace Planet.Service.MediaShare
{
    using System;
    using Planet.Tools.Map;
    using Planet.View.Game.HUD.MediaShare;
    using UnityEngine;

    public interface IMediaShareService
    {
        #region Events

        event Action PrepareForScreenshotTaken;

        event Action<string, Texture2D, bool> ScreenshotTaken;

        #endregion

        #region Fields

        MediaShareAction InitiatedMediaShareAction { get; set; }

        bool IsVideoRecording { get; }

        /// <summary>
        /// Flag sets after ios and android version comparison
        /// </summary>
        bool IsRecordingSupported { get; }

        #endregion

        #region Public Methods

        void ClosePostScreenshotWindow();

        void StartRecordingVideo();

        /// <summary>
        /// Stopping a recording takes the chunk coordinates, unlike starting one.
        /// </summary>
        void StopRecordingVideo(Vector2i chunkCoords);

        void TakeScreenshot();

        #endregion
    }
}
