/*
 * Full-screen UI texture anchored to the UI root, tinted dark grey, moved 250 units along local z
 * and created hidden. Show turns it on and sets uvRect to the given rectangle, so only that region
 * of the texture is drawn. Hide turns it off, and Release destroys the game object and returns
 * null.
 */
using System.Collections.Generic;
using Planet.Model.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Game.Survival
{
    public sealed class BackgroundBlockView : TestableComponent, IBackgroundBlockView
    {
        [Specify] private UITexture _uiTexture;

        private readonly Color _defaultColor = new Color32(0x29, 0x29, 0x29, 255);

        public BackgroundBlockView([Resource("Prefabs/View/Game/HUD/BackgroundBlock", ScenePath = "UI Root/Game/Survival")]
            TestableGameObject obj, IUIRootInheritor uiRoot) : base(obj)
        {
            _uiTexture.SetUnifiedAnchor(uiRoot.Transform);
            _uiTexture.color = _defaultColor;
            Obj.Transform.LocalScale = Vector3.one;
            // LocalPosition is assigned rather than offset, so whatever z the prefab had is
            // replaced by 250.
            Obj.Transform.LocalPosition = Vector3.forward * 250;
            Enabled = false;
        }

        public void Hide()
        {
            Enabled = false;
        }

        public void Show(Rect blockFace)
        {
            Enabled = true;
            // uvRect is in normalised texture coordinates, so blockFace selects a sub-rectangle of
            // the texture.
            _uiTexture.uvRect = blockFace;
        }

        public IList<IReleasable> Release()
        {
            Obj.Destroy();

            return null;
        }
    }
}
