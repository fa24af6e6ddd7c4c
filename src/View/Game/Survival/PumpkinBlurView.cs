/*
 * Overlay widget stretched over the UI root by a unified anchor and moved 250 units along local z
 * at construction.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.Survival
{
    public class PumpkinBlurView : View, IPumpkinBlurView
    {
        [Specify]
        private UIWidget _widget;

        public PumpkinBlurView(
            [Resource("Prefabs/View/Game/HUD/PumpkinBlur", ScenePath = "UI Root/Game/Survival")]
            TestableGameObject obj, IUIRootInheritor uiRoot, ILocalizationService localizationService) : base(obj, localizationService)
        {
            _widget.SetUnifiedAnchor(uiRoot.Transform);
            // Adds to the prefab's own position instead of replacing it.
            Obj.Transform.LocalPosition += new Vector3(0, 0, 250);
        }
    }
}
