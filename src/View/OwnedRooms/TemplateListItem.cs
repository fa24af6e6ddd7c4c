/*
 * Pooled, clickable tile that shows an icon and a selection highlight and forwards its button
 * clicks as Clicked. Initialize sets the icon and the click wiring each time the tile is taken
 * into use, and returning the tile to the pool clears its highlight.
 */
using System;
using System.Collections.Generic;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.OwnedRooms
{
    public class TemplateListItem : RuntimeInstantiatedItem, ITemplateListItem
    {
        private const string UnknownSpriteName = "Unknown";

        [Specify]
        private UIButtonAdv _button;

        [Specify]
        private UISprite _icon;

        [Specify("Selection")]
        private UISprite _selection;

        public event Action Clicked;

        public TemplateListItem([Resource("Prefabs/View/OwnedRooms/TemplateListItem")] TestableGameObject obj)
            : base(obj)
        {
        }

        public void OnGetFromPool()
        {
        }

        public void OnPutToPool()
        {
            // Clears the highlight so a reused tile does not start out selected.
            Select(false);
        }

        public override IList<IReleasable> Release()
        {
            // Drops all subscribers so nothing from an earlier use is called after release.
            Clicked = null;
            return base.Release();
        }

        public void Initialize(ITransform parent, string spriteName, string objName)
        {
            // A sprite name missing from the icon's atlas falls back to the Unknown sprite.
            _icon.spriteName = _icon.atlas.GetSprite(spriteName) == null ? UnknownSpriteName : spriteName;
            // This handler is removed before it is added, so initializing the same tile twice
            // still raises Clicked once per click.
            _button.Clicked -= OnClicked;
            _button.Clicked += OnClicked;
            Initialize(parent, objName);
        }

        public void Select(bool value)
        {
            _selection.enabled = value;
        }

        private void OnClicked()
        {
            var handler = Clicked;
            if (handler != null) handler();
        }
    }
}
