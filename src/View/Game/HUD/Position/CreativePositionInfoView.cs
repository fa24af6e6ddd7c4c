/*
 * Creative-mode position panel that, unlike the survival one, keeps the position frame enabled and
 * reports clicks on it through PositionBarClicked. The constructor sets its own anchors and
 * captures them as OriginalAnchors for the base SetOffset.
 */
using System;
using System.Collections.Generic;
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.HUD.Position
{
    internal class CreativePositionInfoView : PositionInfoView, ICreativePositionInfoView
    {
        private readonly AnchorAbsolute _originalAnchors;
        protected override AnchorAbsolute OriginalAnchors { get { return _originalAnchors; } }

        public CreativePositionInfoView(
            [Resource("Prefabs/View/Game/HUD/PositionInfo", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IUIRootInheritor uiRootInheritor,
            ILocalizationService localizationService)
            : base(obj, uiRootInheritor, localizationService)
        {
            PositionFrameInitialize(true);

            // Debug builds widen the coordinate label by moving both horizontal edges; other
            // builds hide it in the base constructor.
            if (UnityEngine.Debug.isDebugBuild)
            {
                PositionLabel.leftAnchor.absolute = -39;
                PositionLabel.rightAnchor.absolute = 161;
            }

            Widget.SetUnifiedAnchor(Widget.bottomAnchor.target, new[] { -159, 35, -36, 0 });
            // Captured after the anchors are set; SetOffset shifts from these values.
            _originalAnchors = Widget.GetAnchorsAbsolute();
        }

        public event Action PositionBarClicked;

        public void PositionFrameInitialize(bool enable)
        {
            PositionFrame.enabled = enable;
            // Each call with true adds one more click handler; false removes every listener on the
            // frame, not only the one added here.
            if (enable)
            {
                UIEventListener.Get(PositionFrame.gameObject).onClick += go => OnPositionBarClicked();
            }
            else
            {
                UIEventListener.Get(PositionFrame.gameObject).Clear();
            }
        }

        public override IList<Uniject.Interface.IReleasable> Release()
        {
            // Drops subscribers so the released view holds no references to them.
            PositionBarClicked = null;
            return base.Release();
        }

        private void OnPositionBarClicked()
        {
            if (PositionBarClicked != null)
            {
                PositionBarClicked();
            }
        }
    }
}
