/*
 * Death dialog built on DialogWindowView. It captures the negative button's original absolute
 * anchors at construction. EnableCreativeButton shows or hides the positive button, moving the
 * negative button 200 units left when the positive one is hidden and restoring the saved offsets
 * when it is shown.
 */
using System.Collections.Generic;
using Planet.Ads;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Shared.Windows;
using Uniject;
using Uniject.Impl;
using Planet.View.UIRootInheritor;
using Planet.View.Shared.Windows.DialogWindow;
using Planet.View.Shared.Windows.MessageWindow;
using Planet.View.Game.Survival;

namespace Planet.View.Game.Survival
{
    public class DieWindowView : DialogWindowView, IDieWindowView
    {
        private const int OffsetButton = 200;

        private readonly AnchorAbsolute _originNegativeButtonAnchors;

        public DieWindowView([Resource("Prefabs/View/Shared/Windows/DieWindow",
        ScenePath = "UI Root/Game/Survival")] TestableGameObject obj, IUIRootInheritor uiRoot,
            ILocalizationService localizationService) : base(obj, uiRoot, localizationService)
        {
            // Captured once, so repeated toggles are always computed from the original offsets and
            // never stack: left -100 and right 100 become -300 and -100 whenever the button is
            // disabled.
            _originNegativeButtonAnchors = NegativeButton.Background.GetAnchorsAbsolute();
        }

        protected override List<OriginalAnchor> GetOriginalAnchors(OffsetDirection offsetDirection)
        {
            // Ignores offsetDirection; only the blocking collider is returned as an original
            // anchor.
            return new List<OriginalAnchor> { new OriginalAnchor(BlockingCollider, true) };
        }

        public void EnableCreativeButton(bool enableCreativeButton)
        {
            PositiveButton.Enabled = enableCreativeButton;

            if (!enableCreativeButton)
            {
                NegativeButton.Background.SetUnifiedAnchor(_originNegativeButtonAnchors.Target, _originNegativeButtonAnchors.LeftAbsolute - OffsetButton, _originNegativeButtonAnchors.RightAbsolute - OffsetButton, _originNegativeButtonAnchors.BottomAbsolute, _originNegativeButtonAnchors.TopAbsolute);
            }
            else
            {
                NegativeButton.Background.SetUnifiedAnchor(_originNegativeButtonAnchors.Target, _originNegativeButtonAnchors.LeftAbsolute, _originNegativeButtonAnchors.RightAbsolute, _originNegativeButtonAnchors.BottomAbsolute, _originNegativeButtonAnchors.TopAbsolute);
            }
        }
    }
}
