/*
 * Declares a media sharing widget that enables, resets and stops video recording, can be offset or
 * reparented, and reports choices through ActionPerformed. IHUDController's
 * MediaShareActionPerformed event uses the same MediaShareAction type.
 */
using System;
using Planet.Tools.NGUIExtensions;
using Uniject.Interface;
using UnityEngine;
using Planet.View.Game.HUD.MediaShare;

namespace Planet.Controller.Game.HUD.MediaShare
{
    public interface IMediaShareController : IWidgetController
    {
        void EnableRecordingVideo();
        void ResetVideoRecording();

        void SetOffset(bool enable);
        void SetParent(Transform cachedTransform);

        event Action<MediaShareAction> ActionPerformed;


        void StopRecording();
        void Disable();
    }
}
