/*
 * Widget for taking screenshots and recording video, reporting each choice as a MediaShareAction.
 * It has calls for recording state, button blinking, offset, parent and disabling.
 */
using System;
using UnityEngine;

namespace Planet.View.Game.HUD.MediaShare
{
    public interface IMediaShareView : IWidgetView
    {
        event Action<MediaShareAction> ActionPerformed;

        void EnableRecordingVideo();

        void ResetVideoRecording();

        void SetOffset(bool enable);

        void SetParent(Transform parent);

        void Show(bool isVideoRecording);

        void StartBlinkingButton();

        void StopBlinkingButton();

        void StopRecording();

        void Disable();
    }

    /// <summary>
    /// None comes last, so default(MediaShareAction) is TakeScreenshot (0), not None (3).
    /// </summary>
    public enum MediaShareAction
    {
        TakeScreenshot,
        StartRecording,
        StopRecording,
        None
    }
}
