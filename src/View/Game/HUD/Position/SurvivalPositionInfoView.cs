/*
 * Survival-mode position panel: it disables the position frame and centres the widget with
 * horizontal offsets -97 and 97, giving a panel 194 wide and 36 high. The anchors are captured
 * after being set and returned as OriginalAnchors, so the base SetOffset shifts the panel from
 * this layout.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.Position
{
    internal class SurvivalPositionInfoView : PositionInfoView, ISurvivalPositionInfoView
    {
        private readonly AnchorAbsolute _originalAnchors;

        public SurvivalPositionInfoView(
            [Resource("Prefabs/View/Game/HUD/PositionInfo", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IUIRootInheritor uiRootInheritor,
            ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
            PositionFrame.enabled = false;
            Widget.SetUnifiedAnchor(Widget.bottomAnchor.target, new[] { -97, 97, -36, 0 });
            _originalAnchors = Widget.GetAnchorsAbsolute();
        }

        protected override AnchorAbsolute OriginalAnchors { get { return _originalAnchors; } }
    }
}
