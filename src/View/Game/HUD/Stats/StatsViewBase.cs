/*
 * Base for the survival stat rows: it orders the prefab's sprites by their numeric GameObject
 * names, lays them out to a given width, and draws a value as full, half and empty sprites named
 * from Survival/ plus the row's prefix. Subclasses anchor the widget after SetScale has fixed its
 * size, and some replace the four-argument SetValue with their own fill order.
 */
using Planet.Service.Localization;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.Stats
{
    public abstract class StatsViewBase : View, IStatsViewBase
    {
        /// <summary>
        /// The same 6-unit gap above the hotbar that the subclasses' anchors use.
        /// </summary>
        protected const int DistanceFromHotbar = 6;

        [Specify]
        private UISprite[] _sprites;

        [Specify]
        private UIWidget _widget;

        protected StatsViewBase(TestableGameObject obj, string spritePrefix, ILocalizationService localizationService) : base(obj, localizationService)
        {
            SpritePrefix = string.Format("Survival/{0}", spritePrefix);

            // Each sprite goes to the slot its name parses to; names that are not numbers leave a
            // slot null.
            Sprites = new UISprite[_sprites.Length];
            foreach (var sprite in _sprites)
            {
                int i;
                if (int.TryParse(sprite.name, out i))
                {
                    Sprites[i] = sprite;
                }
            }

            // Any change of the row's widget marks it and its children for update.
            _widget.onChange += () =>
            {
                Widget.Invalidate(true);
            };
        }

        protected string SpritePrefix { get; set; }

        protected UISprite[] Sprites { get; set; }

        public UISprite FirstSprite
        {
            get { return Sprites[0]; }
        }

        public UIWidget Widget {get { return _widget; }}

        public int CurrentValue { get; protected set; }

        public virtual void SetScale(int freeSize)
        {
            // Sprites split the width with one-unit gaps, truncated, e.g. 219 across 10 sprites
            // gives (219 - 9) / 10 = 21.
            var spriteSize = (int)((freeSize - (Sprites.Length - 1)) / (Sprites.Length * (float)1.0));
            var halfSpriteSize = spriteSize * 0.5f;
            for (var i = 0; i < Sprites.Length; i++)
            {
                var sprite = Sprites[i];
                sprite.height = sprite.width = spriteSize;
                // Sprite i is centred at (i + 0.5) * size + i; with size 21 the last of 10 sits at
                // 208.5, so the widget becomes ceil(208.5 + 10.5) = 219 wide.
                sprite.transform.localPosition = new Vector2((i + 0.5f) * spriteSize + i, halfSpriteSize);
            }

            _widget.height = spriteSize;
            _widget.width = MathU.CeilToInt(Sprites[Sprites.Length - 1].transform.localPosition.x + halfSpriteSize);
        }

        public virtual void SetValue(int val)
        {
            SetValue(val, SpritePrefix + "-full", SpritePrefix + "-half", SpritePrefix + "-empty");
        }

        protected virtual void SetValue(int val, string fullName, string halfName, string emptyName)
        {
            CurrentValue = val;
            // Two units per sprite: 7 gives three full sprites, one half and the rest empty;
            // values outside 0 to twice the count draw at the nearest limit while CurrentValue
            // keeps the raw value.
            val = MathU.Clamp(val, 0, Sprites.Length*2);
            var i = 0;
            for (; i < val >> 1; i++)
            {
                Sprites[i].spriteName = fullName;
            }

            if (val % 2 != 0)
            {
                Sprites[i++].spriteName = halfName;
            }

            for (; i < Sprites.Length; i++)
            {
                Sprites[i].spriteName = emptyName;
            }
        }
    }
}
