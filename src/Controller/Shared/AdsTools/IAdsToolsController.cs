/*
 * Declares the ads contract. Initialize takes the enabled AdsType values, banners are shown and
 * hidden, and a close button is placed at a screen position. Callers read availability, the banner
 * configuration and a DeadArea. Banner display, load failure, hiding, clicks, background state and
 * dead area changes come back as events.
 */
using System;
using Planet.Ads;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Controller.Shared.AdsTools
{
    public interface IAdsToolsController : IViewController
    {
        bool AdsAvailable { get; }
        bool BannerAdsEnabled { get; }
        /// <summary>
        /// Pairs an int with an OffsetDirection, the same pair SetBackgroundState takes.
        /// </summary>
        Couple<int, OffsetDirection> BannerConfiguration { get; }
        Rect DeadArea { get; }
        bool SkipDisplayingFullscreenAd { get; set; }

        void HideBanner();
        void HideCloseButton();
        void Initialize(AdsType enabledAdsTypes);
        /// <summary>
        /// offsetDirection defaults to OffsetDirection.None.
        /// </summary>
        void SetBackgroundState(int offset, OffsetDirection offsetDirection = OffsetDirection.None);
        void ShowBanner();
        void ShowCloseButton(Vector2i screenPosition);

        event Action<bool, OffsetDirection> BackgroundStateChanged;
        event Action<Vector2i> BannerAdDisplayed;
        event Action BannerAdFailedToLoad;
        event Action BannerAdHid;
        event Action Clicked;
        bool IsReady(AdsType type);
        event Action DeadAreaChanged;
    }
}
