/*
 * Full-screen fade driven by the TweenAlpha on the "Texture" child. Show sets the duration,
 * optionally installs a one-shot finished callback, and plays the tween forward or in reverse.
 */
using Planet.Service.Localization;
using System;
using Uniject;
using Uniject.Impl;

namespace Planet.View
{
    public sealed class ScreenFader : View, IScreenFader
    {
        [Specify("Texture")] private TweenAlpha _tweenAlpha;

        public ScreenFader([Resource("Prefabs/View/Game/ScreenFader", ScenePath = "UI Root/Game")]
            TestableGameObject obj, ILocalizationService localizationService) : base(obj, localizationService)
        {
            Enabled = true;
        }

        public void Show(bool fadeIn, float duration, Action callback = null)
        {
            _tweenAlpha.duration = duration;

            if (callback != null)
            {
                // oneShot removes the delegate after it first fires. SetOnFinished replaces any
                // earlier finished delegates, so an unfired earlier callback is dropped, while a
                // null callback leaves the list unchanged.
                var onFinished = new EventDelegate(() => { callback(); })
                { oneShot = true };
                _tweenAlpha.SetOnFinished(onFinished);
            }

            // true plays the tween forward and false in reverse; which of these fades in depends
            // on the tween's from and to values.
            _tweenAlpha.Play(fadeIn);
        }
    }
}
