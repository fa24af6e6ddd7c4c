/*
 * Hunger row on the top right of the hotbar, using the poisonable sprite names and the HungerStats
 * animation. Its SetValue fills sprites from the right end instead of the left, so the row empties
 * from the left as the value falls.
 */
using Planet.Service.Localization;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.HotbarView;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using BindingOptions = Uniject.BindingOptions;

namespace Planet.View.Game.HUD.Stats.HungerStats
{
    public class HungerStatsView : PoisonableStats, IHungerStatsView
    {
        private readonly IHotbarView _hotbarView;

        public HungerStatsView(
            [Resource("Prefabs/View/Game/HUD/Stats/HungerStats", ScenePath = "UI Root/Game/HUD")] TestableGameObject obj, 
            IHotbarView hotbarView,
            ILocalizationService localizationService)
            : base(obj, "eat", localizationService)
        {
            _hotbarView = hotbarView;
            AnimatingName = "HungerStats";
        }
        
        public override void SetScale(int freeSize)
        {
            base.SetScale(freeSize);
            // A left edge at minus the width puts the row flush with the hotbar's right edge, in
            // the first slot above it.
            Widget.SetUnifiedAnchor(_hotbarView.Widget.cachedTransform, new[] { -Widget.width, 0, 6, 6 + Widget.height }, NGUIExtensions.AnchorRelative.TopRight);
        }

        protected override void SetValue(int val, string fullName, string halfName, string emptyName)
        {
            // The unclamped value is stored; only the drawing is clamped to two units per sprite.
            CurrentValue = val;
            val = MathU.Clamp(val, 0, Sprites.Length*2);
            var i = Sprites.Length - 1;
            // Example with 10 sprites and 7: sprites 9, 8 and 7 are full, 6 is half, and 5 down to
            // 0 are empty.
            for (; i > Sprites.Length - (val >> 1) - 1; i--)
            {
                Sprites[i].spriteName = fullName;
            }

            if (val % 2 != 0)
            {
                Sprites[i--].spriteName = halfName;
            }

            for (; i >= 0; i--)
            {
                Sprites[i].spriteName = emptyName;
            }
        }
    }
}
