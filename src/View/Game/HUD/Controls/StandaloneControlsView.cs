/*
 * Shows the HUD cross and the bottom-right sneak and fly indicators. The constructor anchors the
 * indicator widget to the UI root and keeps those anchors as the base that every SetOffset call
 * shifts from. SetSneakIndicatorActive swaps the sneak indicator's two child icons and records the
 * mode.
 */
using Planet.Ads;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using static Planet.Tools.NGUIExtensions.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.HUD.Controls
{
    public class StandaloneControlsView : View, IStandaloneControlsView
    {
        [Specify("Cross")]
        private UISprite _cross;
        [Specify("BottomRightIndicators")]
        private UIWidget _indicatorsWidget;
        [Specify("BottomRightIndicators/1.SneakIndicator")]
        protected GameObject SneakIndicator;
        [Specify("BottomRightIndicators/2.FlyIndicator")]
        protected GameObject FlyIndicator;
        private readonly AnchorAdvanced _originalAnchors;

        public StandaloneControlsView(
            [Resource("Prefabs/View/Game/HUD/StandaloneControls", ScenePath = "UI Root/Game",
                DontCreateDuplicates = true)] TestableGameObject obj,
            IUIRootInheritor uiRootInheritor, ILocalizationService localizationService)
            : base(obj, localizationService)
        {
            SneakIndicator.SetActive(true);
            _indicatorsWidget.SetAnchor(uiRootInheritor.Transform);
            _originalAnchors = _indicatorsWidget.GetAnchorsAdvanced();
        }

        public bool IsSneakMode { get; set; }

        public UIWidget Widget
        {
            get { return _indicatorsWidget; }
        }

        public void EnableCross(bool value)
        {
            _cross.gameObject.SetActive(value);
        }

        public void SetOffset(int offset)
        {
            _indicatorsWidget.SetVerticalOffset(_originalAnchors, offset);
        }

        public void SetScale(float indicatorsScale)
        {
            // Dividing by the scale shrinks the indicators as the scale grows: 2 gives local scale
            // 0.5.
            _indicatorsWidget.transform.localScale = Vector3.one / indicatorsScale;
        }
    
        /// <summary>
        /// Finds the children "IconActive" and "Icon" on each call and shows exactly one;
        /// IsSneakMode only records the value and drives nothing here.
        /// </summary>
        public void SetSneakIndicatorActive(bool value)
        {
            IsSneakMode = value;
            GameObject indicatorActive = SneakIndicator.transform.Find("IconActive").gameObject;
            GameObject icon = SneakIndicator.transform.Find("Icon").gameObject;
            indicatorActive.SetActive(value);
            icon.SetActive(!value);
        }
    }
}
